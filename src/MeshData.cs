/*
 * Builds a ribbon mesh along a polyline. Each point gets an upper vertex at +Width along Up,
 * stored in the first half of the array, and a lower vertex at −Width, stored in the second half.
 * Each pair of consecutive points forms a quad of two triangles, so n points give 2n vertices and
 * 6(n−1) indices. All arrays are filled in the constructor; CreateMesh only wraps them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshData
{
    Vector3[] vertices;
    int[] triangles;
    Vector2[] uvs;
    int vertexIndex;
    int triangleIndex;
    float Width;
    public Vector3 Up = Vector3.up;
    List<Vector3> Line;
    public MeshData(List<Vector3> line, float width)
    {
        Line = line;
        Width = width;

        vertices = new Vector3[Line.Count * 2];
        uvs = new Vector2[Line.Count * 2];
        // An empty line gives a negative length here, which throws.
        triangles = new int[(Line.Count - 1) * 6];
        vertexIndex = triangleIndex = 0;

        for (int i = 0, count = Line.Count; i < count; i++)
        {
            vertices[vertexIndex] = Line[i] + Up * Width;
            vertices[vertexIndex + count] = Line[i] - Up * Width;

            // U is i/count, so 4 points give 0, 0.25, 0.5 and 0.75.
            uvs[vertexIndex] = new Vector2((float)i / count, 0);
            uvs[vertexIndex + count] = new Vector2((float)i / count, 1);

            if (i < count - 1)
            {
                // With count 4 and vertexIndex 0 this adds (0,5,4) and (5,0,1), the quad spanning
                // upper vertices 0,1 and lower vertices 4,5.
                AddTriangle(vertexIndex, vertexIndex + (count + 1), vertexIndex + count);
                AddTriangle(vertexIndex + (count + 1), vertexIndex, vertexIndex + 1);
            }

            vertexIndex++;
        }
    }

    public Mesh CreateMesh()
    {
        return new Mesh() { vertices = vertices, triangles = triangles, uv = uvs };
    }
    void AddTriangle(int a, int b, int c)
    {
        triangles[triangleIndex] = a;
        triangles[triangleIndex + 1] = b;
        triangles[triangleIndex + 2] = c;
        // Each call advances by 3, six per segment, which fills exactly the size set in the
        // constructor.
        triangleIndex += 3;
    }
}
