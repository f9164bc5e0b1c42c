// Stand-in for NGUI's UIPanel (the NGUI package is not here): a marker component.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
