/*
 * Pressing Space alternates between two actions. First a bullet copy is spawned at this object's
 * position. On the next press this object jumps to wherever the bullet has moved and destroys it,
 * ready to spawn again.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public GameObject bullet = null;
    GameObject myBullet = null;

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    void Init()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Once destroyed, Unity's overloaded null check treats myBullet as null, so the next
            // press spawns a new bullet.
            if(myBullet == null)
            {
                CreateBullet();
            }
            else
            {
                Go();
            }
        }
    }

    private void CreateBullet()
    {
        myBullet = Instantiate(bullet, transform.position, Quaternion.identity);
    }

    private void Go()
    {
        transform.position = myBullet.transform.position;
        Destroy(myBullet);
    }
}
