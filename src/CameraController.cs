/*
 * Follows the target only along z, keeping the starting z gap, and eases toward it at a rate of 10
 * times deltaTime after all Update movement.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform target;
    Vector3 offset;

    void Start()
    {
        offset = transform.position - target.position;
    }

    void LateUpdate()
    {
        Vector3 currentPosition = new Vector3(transform.position.x, transform.position.y, offset.z + target.position.z);

        transform.position = Vector3.Lerp(transform.position, currentPosition, 10 * Time.deltaTime);
    }

}
