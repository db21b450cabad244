using UnityEngine;

public class WaterFall : MonoBehaviour
{
    void Update()
    {
        // Rotate continuously around the forward axis
        transform.Rotate(Vector3.forward, Time.deltaTime * 110f);
    }
}
