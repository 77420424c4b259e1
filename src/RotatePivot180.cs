/*
 * On Awake, rotates each vertex of this object's mesh 180 degrees around the local up axis, then
 * recalculates normals, turning the mesh about its pivot.
 */
using UnityEngine;

public class RotatePivot180 : MonoBehaviour {
    Quaternion Rotation;

    void Awake()
    {
        Rotation = Quaternion.AngleAxis(180, Vector3.up);
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;

        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = Rotation * vertices[i];
            mesh.vertices = vertices;
            mesh.RecalculateNormals();
        }
    }
}
