// Stand-in for the camera filter pack's vision filters: plain components, nothing is rendered.
using UnityEngine;

public class CameraFilterPack_Classic_ThermalVision : MonoBehaviour { }

public class CameraFilterPack_Oculus_NightVision3 : MonoBehaviour { }
