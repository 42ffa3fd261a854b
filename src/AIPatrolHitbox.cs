/*
 * Sight trigger on a guard's child. When the player enters it, a ray from two units above the
 * guard toward one unit above the player decides whether the view is clear. A clear view marks the
 * parent AIPatrol as seeing the player and starts SetAggro if the guard is not already aggro.
 * While the guard is aggro, FixedUpdate repeats the ray each physics step and clears IsInSights as
 * soon as the first thing hit is not the player.
 */
using Pathfinding;
using UnityEngine;

public class AIPatrolHitbox : MonoBehaviour
{
    private AIPatrol Patrol;

    /// <summary>
    /// Used as ~layer, so the layers selected here are the ones the ray ignores.
    /// </summary>
    [SerializeField] private LayerMask layer;

    private Transform Player;
    void Start()
    {
        Patrol = transform.parent.gameObject.GetComponent<AIPatrol>();
        Player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player")) return;
        Vector3 RayOrigin = new Vector3(transform.parent.position.x, transform.parent.position.y + 2, transform.parent.position.z);
        // The ray has infinite length; only the first collider hit counts, so anything between the
        // guard and the player blocks the view.
        RaycastHit2D RaycastHit = Physics2D.Raycast(RayOrigin, new Vector3(other.transform.position.x, other.transform.position.y + 1, other.transform.position.z) - RayOrigin, Mathf.Infinity, ~layer);
        if (RaycastHit.collider.CompareTag("Player"))
        {
            Patrol.IsInSights = true;
            if (!Patrol.IsAggro) StartCoroutine(Patrol.SetAggro());
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if(!other.CompareTag("Player")) return;


    }

    private void FixedUpdate()
    {
        if(!Patrol.IsAggro) return;
        Vector3 RayOrigin = new Vector3(transform.parent.position.x, transform.parent.position.y + 2, transform.parent.position.z);
        RaycastHit2D RaycastHit = Physics2D.Raycast(RayOrigin, new Vector3(Player.transform.position.x, Player.transform.position.y + 1, Player.transform.position.z) - RayOrigin, Mathf.Infinity, ~layer);
        if (!RaycastHit.collider.CompareTag("Player"))
        {
            Patrol.IsInSights = false;
        }
    }
}
