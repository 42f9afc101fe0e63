// Stand-in for Google VR's GazeInputModule: the input module that XSceneManager switches on and off.
// There is no VR device here, so it only holds its enabled state.
using UnityEngine;

public class GazeInputModule : MonoBehaviour { }
