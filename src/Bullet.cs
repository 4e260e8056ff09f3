using UnityEngine;

/// <summary>
/// Shot fired from the car's gun: flies straight up faster than the car, passes through the car
/// that fired it, and is removed when it hits anything else or gets well ahead of that car.
/// </summary>
public class Bullet : MonoBehaviour
{
    public GameObject player;

    void Start()
    {
        // The car's top speed is 10, so the shot always pulls ahead of it.
        GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 20f);
    }

    void Update()
    {
        //removes itself once it is out of view ahead of the player
        if (player == null || transform.position.y > player.transform.position.y + 10f)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject != player)
        {
            Destroy(gameObject);
        }
    }
}
