/*
 * Spawns cars on two lanes in a loop: enabling the component schedules one delayed spawn per side,
 * and each spawn clones a random prefab under the holder, enables its CarControll, then schedules
 * the next. The instance field lets cars read the shared speedMultiplyer, which also shortens the
 * gap between spawns.
 */
using UnityEngine;

public class CarSpawner : MonoBehaviour
{
    public static CarSpawner instance;
    public GameObject[] carsLeft;
    public GameObject[] carsRight;
    public Transform instantiatedCarsHolder;
    public float speedMultiplyer = 10.0f;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        SpawnCarOnTheLeft();
        SpawnCarOnTheRight();
    }

    private void OnDisable()
    {
        CancelInvoke("SpawnLeft");
        CancelInvoke("SpawnRight");
    }

    void SpawnCarOnTheLeft()
    {
        // The delay is 12 to 16 seconds divided by the multiplier, so at the default 10 a car
        // comes every 1.2 to 1.6 seconds.
        Invoke("SpawnLeft", UnityEngine.Random.Range(12f, 16f) / speedMultiplyer);
    }

    void SpawnLeft()
    {
        GameObject carToSpawn = carsLeft[Random.Range(0, carsLeft.Length)];
        GameObject instantiatedCar = Instantiate(carToSpawn, instantiatedCarsHolder);
        instantiatedCar.transform.position = carToSpawn.transform.position;
        instantiatedCar.GetComponent<CarControll>().enabled = true;

        SpawnCarOnTheLeft();
    }

    void SpawnCarOnTheRight()
    {
        Invoke("SpawnRight", UnityEngine.Random.Range(12f, 16f) / speedMultiplyer);
    }

    void SpawnRight()
    {
        GameObject carToSpawn = carsRight[Random.Range(0, carsRight.Length)];
        GameObject instantiatedCar = Instantiate(carToSpawn, instantiatedCarsHolder);
        instantiatedCar.transform.position = carToSpawn.transform.position;
        instantiatedCar.GetComponent<CarControll>().enabled = true;

        SpawnCarOnTheRight();
    }
}
