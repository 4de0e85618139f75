/*
 * Picks a random speed from 1 to 5 when it starts.
 */
using UnityEngine;

public class Rock : MonoBehaviour
{
    [SerializeField] private Rigidbody rb;
    private float speed;
    void Start()
    {
        speed = Random.Range(1, 5f);
    }

    void Update()
    {

    }
}
