/*
 * When the Player enters a segment's trigger, this spawns a random next segment (prefabs 1 to 4 of
 * the chosen set) 11.73 ahead and 1 lower, moves Camera2 along and fills the new segment through
 * SpawnHurdle.
 */
using UnityEngine;

public class Next : MonoBehaviour
{
	public Transform[] Points;

	public Transform[] CoinPoint;

	public Transform[] FuelPoint;

	private void Start()
	{
	}

	private void OnTriggerEnter(Collider obj)
	{
		if (obj.gameObject.tag == "Player")
		{
			GameManager.Instance.Temp_Grnd = Instantiate(GameManager.Instance.ground[PlayerPrefs.GetInt("Item1")].ground_type[Random.Range(1, 5)], transform.position + new Vector3(0f, -1f, 11.73f), Quaternion.identity);
			GameManager.Instance.Camera2.transform.position = transform.position + new Vector3(0f, 5f, 11.9f);
			GameManager.Instance.SpawnHurdle();
		}
	}
}
