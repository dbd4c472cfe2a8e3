using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class StarController : MonoBehaviour
{
    private Rigidbody2D rb = null;

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    void Init()
    {
        // The body is stored but nothing shown here uses it yet.
        rb = GetComponent<Rigidbody2D>();
    }

    public void SetDir(Vector2 dir)
    {
        
    }
}
