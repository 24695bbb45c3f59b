/*
 * Moves background layers by a share of the camera's movement since a recorded start point. Awake
 * records where the camera and each layer begin. LateUpdate shifts layer i by speeds[i] times that
 * movement in x and y. Reset makes the camera's present position the new start.
 */
using UnityEngine;

public class ParallaxLayers : MonoBehaviour
{
    public Transform[] layers;
    // The part of the camera's movement each layer follows: 0 stands still, 1 moves with it.
    public float[] speeds;

    private Vector3[] layerStart;
    private Vector3 cameraStart;

    void Awake()
    {
        layerStart = new Vector3[layers.Length];
        for (int i = 0; i < layers.Length; i++)
            layerStart[i] = layers[i].position;
        cameraStart = transform.position;
    }

    void LateUpdate()
    {
        Vector3 moved = transform.position - cameraStart;
        for (int i = 0; i < layers.Length; i++)
            layers[i].position = layerStart[i] + new Vector3(moved.x * speeds[i], moved.y * speeds[i], 0);
    }

    public void Reset()
    {
        cameraStart = transform.position;
        LateUpdate();
    }
}
