/*
 * Drifts a cloud left at speed units per second. Once it passes x -4 it reappears at x 4, its
 * height shifted by up to half a unit.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour
{
    public float speed = 0.5f;

    private void Update()
    {
        transform.Translate(Vector3.left * Time.deltaTime * speed);
        if (gameObject.transform.position.x < -4)
        {
            gameObject.transform.position = new Vector3(4, gameObject.transform.position.y + Random.Range(-0.5f, 0.5f),
                gameObject.transform.position.z);
        }
    }
}
