/*
 * Schedules destruction of its own game object delete_time seconds after Start; a zero or negative
 * value schedules nothing.
 */
using UnityEngine;

public class Delete : MonoBehaviour
{
    public float delete_time;

    // Use this for initialization
    void Start()
    {
        if (delete_time > 0)
        {
        GameObject.Destroy (this.gameObject, delete_time);
        }
    }
}
