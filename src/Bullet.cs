using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Bullet : MonoBehaviour
{
    public float moveSpeed = 10;
    private Rigidbody2D rb = null;

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    void Init()
    {
        rb = GetComponent<Rigidbody2D>();
        SetDir();
    }

    void SetDir()
    {
        // The direction keeps x within ±0.5 and y within 0.5 to 1, so after normalising the bullet
        // always heads upward.
        transform.right = new Vector3(Random.Range(-.5f, .5f), Random.Range(.5f, 1), transform.position.z).normalized;
        rb.velocity = transform.right * moveSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
