/*
 * Score of the ragdoll stair-dismount scene: every RagdollPartScript adds its impact score here and
 * places a copy of scoreTextTemplate (a TextMesh, moved off by ScoreTextScript) where it hit.
 */
using UnityEngine;

public class StairDismount : MonoBehaviour
{
	public int score;
	public GameObject scoreTextTemplate;
}
