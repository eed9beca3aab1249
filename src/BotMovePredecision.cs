/*
 * Declares a MonoBehaviour component that has no fields or methods.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class BotMovePredecision : MonoBehaviour
{

}
