using UnityEngine;

public class RankUpNotification : MonoBehaviour
{
}
