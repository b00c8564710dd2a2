/*
 * Moves a particle trail from a source transform to a UI element in the z = 0 plane. It waits
 * initialDelay seconds first, then on arrival updates the XP bar once and stops emitting. Setup
 * must run first, because it sets both end points.
 */
using UnityEngine;

public class XPTrail : MonoBehaviour
{
    [SerializeField] private float speed = 0f;

    private Vector3 from;
    private Vector3 to;
    [SerializeField] private ParticleSystem particles = null;
    private float delay;
    private bool isDone;
    [SerializeField] private float distanceToDestroy = 0.5f;
    [SerializeField] private float initialDelay = 1f;

    public void Setup(Transform tFrom, RectTransform toRect)
    {
        from = tFrom.position;
        to = toRect.transform.position;

        // Both ends are flattened to z 0 so that the distance check uses only x and y.
        from = new Vector3(from.x, from.y, 0);
        to = new Vector3(to.x, to.y, 0);

        transform.position = from;
    }

    private void Update()
    {
        if(!isDone)
        {
            if(delay < initialDelay)
            {
                delay += Time.deltaTime;
            }
            else if (Vector3.Distance(transform.position, to) <= distanceToDestroy)
            {
                Core_Merge.XPManager.UpdateBar();

                isDone = true;

                var em = particles.emission;
                em.enabled = false;
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, to, speed * Time.deltaTime);
            }
        }

        
    }
}
