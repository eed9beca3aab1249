/*
 * Moves this object toward targetTransform at speed units per second and deactivates it once
 * within 0.1 units. The first enable records the start position, and each later enable snaps back
 * to it, so reactivating the object replays the flight. Without a target it logs and deactivates
 * itself.
 */
using UnityEngine;

public class MoveParticlesToTarget : MonoBehaviour
{

    Vector3 startPosition;
    public Transform targetTransform;
    public float speed = 3.5f;


    bool firstTime = true;



    void OnEnable()
    {
        if (firstTime)
        {
            firstTime = false;

            startPosition = this.transform.position;
        }
        else
        {
            this.transform.position = startPosition;
        }


        if (targetTransform == null)
        {
            Debug.LogWarning("nema target");
            this.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        this.transform.position = Vector3.MoveTowards(this.transform.position, targetTransform.position, Time.deltaTime * speed);


        if (Vector3.Distance(this.transform.position, targetTransform.position) < 0.1f)
        {
            this.gameObject.SetActive(false);
        }
    }
}
