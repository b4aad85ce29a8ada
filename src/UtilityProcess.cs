using UnityEngine;

public class UtilityProcess : MonoBehaviour
{
}
