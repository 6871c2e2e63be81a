using UnityEngine;

public class MoveCameraScript : MonoBehaviour
{

    // Use this for initialization


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Eases x toward a sine target that swings between -5 and 5 about every 31 seconds,
        // keeping y and z.
        transform.position = Vector3.Lerp(transform.position, new Vector3(Mathf.Sin(Time.time / 5) * 5, transform.position.y, transform.position.z), 1 * Time.deltaTime);
    }
}
