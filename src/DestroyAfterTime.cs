/*
 * Destroys its GameObject once timeToDeath seconds of scaled frame time have accumulated.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    [SerializeField] private float timeToDeath = 5;

    private float timeAlive = 0;

	void Update()
	{
        timeAlive += Time.deltaTime;
        if(timeAlive >= timeToDeath)
		{
            Destroy(gameObject);
		}
	}
}
