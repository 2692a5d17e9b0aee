using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float speed = 0;
    public float rotation = 0;
    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        rotation += speed * Time.deltaTime;
        // Wrapping the angle at 360 keeps the float small, so precision holds over long sessions;
        // x and z keep their current values.
        rotation %= 360f;

        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, rotation, transform.rotation.eulerAngles.z);
    }
}
