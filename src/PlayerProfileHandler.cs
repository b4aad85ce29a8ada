/*
 * Offers its own static leaderboard-update event, apart from LevelClassicHandler's same-named one.
 */
using UnityEngine;

public class PlayerProfileHandler : MonoBehaviour
{
    public delegate void PlayerProfileHandlerEvent();
    public static event PlayerProfileHandlerEvent OnUpdateLeaderboard;
}
