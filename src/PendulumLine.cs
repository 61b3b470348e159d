/*
 * Creates a separate LineRenderer object in Start and redraws it every frame as a single segment
 * from the bob's current position to a pivot fixed at the world origin.
 */
using UnityEngine;

public class PendulumLine : MonoBehaviour
{

	public Material lineMaterial;
	public GameObject bob;
	private LineRenderer lineRenderer;
	private Vector3 pivot;

	private void Start()
	{
		lineRenderer = new GameObject("Line").AddComponent<LineRenderer>();
		lineRenderer.startWidth = 0.2f;
		lineRenderer.endWidth = 0.2f;
		lineRenderer.material = lineMaterial;
		pivot = Vector3.zero;
	}

	// Update is called once per frame
	void Update()
	{
		lineRenderer.SetPosition(0, bob.transform.position);
		lineRenderer.SetPosition(1, pivot);
	}
}
