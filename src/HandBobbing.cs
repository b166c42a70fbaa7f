/*
 * Bobs the object up and down and sways its yaw along sine curves in local space while movement
 * input is held, and plays a footstep once per vertical low point. Once input stops, it eases the
 * object back toward rest. The bob's speed and height scale with input strength and with the
 * weapon's accuracy modifier. A three-sample history of the vertical offset, refreshed every
 * second frame, finds the low points.
 */
using UnityEngine;

public class HandBobbing : MonoBehaviour
{
    public bool Booby = true;
    public float Amplitude;
    public float Frequency;

    private Vector3 position;
    private float timer;
    private float timer2;
    private float hor;
    private float ver;
    private float freq;
    private float multiplier;
    private float deltay;
    private float roty;
    public Footsteps fs;
    private float deltaycache1;
    private float deltaycache2;
    int delay;

    private void Update()
    {
        if (!Booby)
            return;

        hor = InputAxisWrapper.GetAxis("Horizontal");
        ver = InputAxisWrapper.GetAxis("Vertical");

        if (Mathf.Abs(hor) > Mathf.Epsilon || Mathf.Abs(ver) > Mathf.Epsilon)
        {
            timer2 = 0;

            position = transform.localPosition;
            timer += Time.deltaTime;

            // Input strength is the summed axes, doubled and capped at 1. For example, ver 0.3
            // with hor 0 gives 0.6, and any sum of size 0.5 or more gives full strength.
            multiplier = Mathf.Clamp(Mathf.Abs(ver + hor) * 2,0,1);

            freq = Frequency * multiplier;

            // delay alternates between 1 and 0, so the caches shift every second frame. Each shift
            // stores the previous frame's offset before deltay is recomputed below.
            if (delay >= 1)
            {
                deltaycache2 = deltaycache1;
                deltaycache1 = deltay;
                delay = 0;
            }
            else
                delay++;

            // The accuracy modifier over 10, held between 1 and 2, speeds up the wave. With a
            // modifier of 15 the wave runs 1.5 times faster, and the next line makes it 1.5 times
            // taller.
            deltay = Mathf.Sin(timer * freq * Mathf.Clamp(Weapon.AccuracyModifier / 10f,1,2));
            deltay *= Amplitude * Weapon.AccuracyModifier / 10f;
            deltay *= multiplier;

            // A footstep fires when the middle cached sample is lower than both neighbours, i.e.
            // once per local minimum of the sine; tested only on the frame the caches advance.
            if (delay == 0 && deltay - deltaycache1 > Mathf.Epsilon && deltaycache2 - deltaycache1 > Mathf.Epsilon)
            {
                fs.PlayFootStep();
            }


            transform.localPosition = new Vector3(position.x, deltay, position.z);

            // Yaw swings at half the bob frequency, so one side-to-side sway spans two vertical
            // bobs. The lerp by Time.deltaTime moves only part of the way toward it each frame.
            roty = Mathf.Sin(timer * (freq / 2) * Mathf.Clamp(Weapon.AccuracyModifier / 10f, 1, 2));
            roty *= Amplitude * 1000 * Weapon.AccuracyModifier / 10f;
            roty *= multiplier;

            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(transform.localRotation.eulerAngles.x, roty, transform.localRotation.eulerAngles.z), Time.deltaTime);
        }
        else if(timer2 < 1)
        {
            // timer2 climbs from 0 at half the frequency, and easing stops once it reaches 1.
            // Position heads toward the local origin, not the stored x and z. timer keeps its
            // value, so bobbing resumes mid-phase.
            timer2 += Time.deltaTime * (Frequency/2);
            transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.zero, timer2);
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(transform.localRotation.eulerAngles.x,0, transform.localRotation.eulerAngles.z), timer2);
        }
    }
}
