/*
 * Offers a static leaderboard-update event that listeners join without an instance.
 */
using UnityEngine;

public class LevelClassicHandler : MonoBehaviour
{
    public delegate void LevelClassicHandlerEvent();
    public static event LevelClassicHandlerEvent OnUpdateLeaderboard;
}
