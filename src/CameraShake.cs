using UnityEngine;

/// <summary>
/// While enabled, jitters the camera around the local position it had when it was enabled; when
/// disabled, puts it back there.
/// </summary>
public class CameraShake : MonoBehaviour
{
	public float shakeAmount = 0.05f;

	private Vector3 originalPos;

	private void OnEnable()
	{
		originalPos = transform.localPosition;
	}

	private void Update()
	{
		transform.localPosition = originalPos + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0f);
	}

	private void OnDisable()
	{
		transform.localPosition = originalPos;
	}
}
