/*
 * Loops a finger object through a timed gesture. It resets to its start pose, rises for about a
 * second, then turns to a let-go angle for a second, and repeats. It runs on unscaled time, so a
 * changed Time.timeScale doesn't slow it. SetState resets the shared stateTimer on every change,
 * and each phase compares that timer with one second.
 */
using UnityEngine;

public class FingerAnimation : MonoBehaviour
{
    public AnimStates animState;

    public float stateTimer = 0f;

    public GameObject finger;
    public Vector3 initialFingerPosition;
    public Quaternion initialFingerRotation;
    public Vector3 fingerPosition;
    public Quaternion fingerRotation;

    // Start is called before the first frame update
    private void Start()
    {
        // Setting Init before the pose is captured is harmless, because Init only reads the stored
        // pose on the first Update, when both fields are already filled.
        SetState(AnimStates.Init);
        // The finger stays at its start pose; Init moves it there again on each loop.
        initialFingerPosition = finger.transform.position;
        initialFingerRotation = finger.transform.rotation;
    }

    // Update is called once per frame
    private void Update()
    {
        stateTimer += Time.unscaledDeltaTime;

        switch (animState)
        {
            case AnimStates.Init:
                fingerPosition = initialFingerPosition;
                fingerRotation = initialFingerRotation;
                SetFingerPosition();

                SetState(AnimStates.MoveUp);
                break;

            case AnimStates.MoveUp:
                // The rise is 300 units per second. At 60 fps that is 5 units a frame, about 300
                // in total before the one-second check moves on.
                fingerPosition.y += 300f * Time.unscaledDeltaTime;
                if (stateTimer > 1f)
                {
                    SetState(AnimStates.LetGo);
                }

                SetFingerPosition();
                break;

            case AnimStates.LetGo:
                // The Euler angles are set outright to (0, 0, 97), replacing the start rotation's
                // x and y. The position stays where MoveUp left it.
                fingerRotation.eulerAngles = new Vector3(0f, 0f, 97f);
                if (stateTimer > 1f)
                {
                    SetState(AnimStates.Init);
                }

                SetFingerPosition();
                break;
        }
    }

    private void SetState(AnimStates newState)
    {
        animState = newState;
        stateTimer = 0f;
    }

    private void SetFingerPosition()
    {
        finger.transform.position = fingerPosition;
        finger.transform.rotation = fingerRotation;
    }
}
