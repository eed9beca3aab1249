/*
 * Drives a car along local x toward an end point picked by isLeft, at carSpeed times the spawner's
 * shared multiplier, and destroys it on arrival.
 */
using UnityEngine;

public class CarControll : MonoBehaviour
{
    public float carSpeed = 10f;
    private Vector3 targetDestination;
    public bool isLeft = true;

    // Start is called before the first frame update
    void Start()
    {
        // Copies the start position so y and z stay fixed and only x moves.
        targetDestination = transform.localPosition;

        if (isLeft)
        {
            targetDestination.x = -44;
        }
        else
        {
            targetDestination.x = 44;
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetDestination, Time.deltaTime * carSpeed * CarSpawner.instance.speedMultiplyer);

        if(Mathf.Abs(transform.localPosition.x - targetDestination.x) < 0.1f)
        {
            Destroy(gameObject);
        }
    }
}
