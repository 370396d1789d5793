// Stand-in for the minimap's marker: a plain component, nothing is drawn.
using UnityEngine;

public class MapMarker : MonoBehaviour { }
