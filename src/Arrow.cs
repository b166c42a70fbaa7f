/*
 * Launches a rigidbody along the camera's view on each enable; on first contact it freezes,
 * parents itself to what it struck and, for Enemy-tagged objects, spawns a hit effect and sends
 * Hit.
 */
using UnityEngine;
public class Arrow : MonoBehaviour {

    Rigidbody rigid;
    bool Collide;
    public PhysicMaterial HitEffect;

    public float Force = 300;
    RaycastHit hit;

	void OnEnable ()
    {
        if(rigid == null)
        {
            rigid = GetComponent<Rigidbody>();
        }
        rigid.isKinematic = false;
        rigid.AddForce(Camera.main.transform.forward * Force);
        Collide = false;

    }
	
    void OnCollisionEnter(Collision collision)
    {
        // Only the first contact counts until OnEnable resets the flag.
        if (Collide) return;
        Collide = true;

        rigid.isKinematic = true;

        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;

        transform.parent = collision.transform;

        if (collision.gameObject.CompareTag("Enemy"))
        {
            // A one-unit ray along the arrow finds the surface point; the effect faces back along
            // the arrow.
            if (Physics.Raycast(transform.position, 
                transform.forward,
                out hit,
                1))
            {
                Singleton<EffectManager>.GetInstance()
                    .InstantiateEffect(HitEffect, 
                    hit.point, 
                    -transform.forward,
                    collision.transform
                    );
            }


            collision.gameObject.SendMessage("Hit", 10000);
        }
    }

}
