/*
 * Bobs the object vertically around its start position on a sine wave, with a random phase per
 * object.
 */
using UnityEngine;

public class WaterController : MonoBehaviour
{
    private Vector3 basePos;
    private float offset;
    private float waveInSec = 3.0f;

    void Start()
    {
        basePos = transform.position;
        // The random phase keeps separate water objects out of step.
        offset = Random.Range(-Mathf.PI, Mathf.PI);
    }

    void Update()
    {
        const float degreesPerWave = 360;
        float baseAngle = Mathf.Abs(Time.time * degreesPerWave / waveInSec) % degreesPerWave;

        // x and z stay at the base position; y stays within ±0.5 of it, with one cycle every
        // waveInSec (3) seconds.
        transform.position = new Vector3 (0, Mathf.Sin(baseAngle * Mathf.Deg2Rad + offset)/2, 0) + basePos;
    }
}
