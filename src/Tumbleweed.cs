using UnityEngine;

public class Tumbleweed : MonoBehaviour
{
    public Rigidbody rigidBody;
    public float aliveTime;
    public float timer;

    public AudioSource hitSound;

    private void Awake()
    {
        rigidBody = GetComponent<Rigidbody>();
        // This lifetime is set in code, so it overrides any value set in the Inspector.
        aliveTime = 10f;
    }

    // FixedUpdate runs at a fixed rate, so the wind's push does not depend on the frame rate.
    private void FixedUpdate()
    {
        rigidBody.AddForce(Game.Instance.wind);
        
        timer += Time.deltaTime;
        if (timer > aliveTime)
        {
            // Each tumbleweed destroys itself after aliveTime, which stops spawned instances from
            // piling up.
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        hitSound.pitch = Random.Range(0.75f, 1.25f);
        hitSound.Play();
    }
}
