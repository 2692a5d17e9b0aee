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

    // Update is called once per frame
    private void Update()
    {
        // The wind force is applied every rendered frame, so the total push grows with the frame
        // rate.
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
