/*
 * Builds a random curved path between two points and draws it as a flat triangle strip.
 * SetEndPoints picks random end directions and places four spline nodes. It then nudges the two
 * inner nodes until the spline is long enough. CreateMesh samples that spline into a mesh.
 * SetEndPoints must run first, since it creates the spline.
 */
using UnityEngine;
using System.Collections.Generic;

public class TravelLine : MonoBehaviour
{
	public MeshFilter meshFilter;

	private Spline2 spline;

	private Vector2 start;

	private Vector2 end;

	/// <summary>
	/// Source of every random angle; it must be assigned before SetEndPoints is called.
	/// </summary>
	static public System.Random Randomizer;

	private Mesh mesh;
    private List<Vector3> vertices;
    private List<int> triangles;

	/// <summary>
	/// End direction of the last line built, shared by all instances so the next start direction
	/// can turn away from it; zero before the first call.
	/// </summary>
	private static Vector2 lastEndSpeed = Vector2.zero;

	public void SetEndPoints(Vector2 start, Vector2 end, float minimumLength)
	{
        this.start = start;
        this.end = end;
        
        Vector2 [] points = new Vector2[2];

        // Start angle is drawn between -40 and 70 degrees; a draw of 0.5 gives 15 degrees, about
        // (0.966, 0.259).
        float angle = Mathf.Lerp(-40.0f, 70.0f, (float)Randomizer.NextDouble());
        angle *= Mathf.Deg2Rad;

        points[0] = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));

        if (!Mathf.Approximately(lastEndSpeed.x, 0.0f) || !Mathf.Approximately(lastEndSpeed.y, 0.0f))
        {
            // Redraws up to 100 times until the start differs from the previous end direction by
            // more than 60 degrees; if none does, the last draw stays.
            for (int loop = 0; loop < 100; ++loop)
            {
                angle = Mathf.Lerp(-40.0f, 70.0f, (float)Randomizer.NextDouble());
                angle *= Mathf.Deg2Rad;
                points[0] = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
                float angleToLastEnd = Vector2.Angle(lastEndSpeed, points[0]);
                if (angleToLastEnd > 60.0f)
                    break;
            }
        }

        angle = Mathf.Lerp(110.0f, 220.0f, (float)Randomizer.NextDouble());
        angle *= Mathf.Deg2Rad;
        points[1] = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));

        lastEndSpeed = points[1];

        // Inner nodes sit half a unit from each end along its direction.
        spline = new Spline2();
        spline.Nodes.Add(start);
        spline.Nodes.Add(start + points[0] * 0.5f);
        spline.Nodes.Add(end + points[1] * 0.5f);
        spline.Nodes.Add(end);

        float minNodeDistance = 0.5f;


        // Grows the curve for up to 1000 passes until RealLength exceeds minimumLength, pushing
        // inner nodes 0.05 along their directions each pass.
        for (int attempt = 0; attempt < 1000; ++attempt)
        {
            spline.MakeDirty();
            spline.CalculateSpline();

            if (spline.RealLength > minimumLength)
                break;

            for (int i = 0; i < 2; ++i)
            {
                spline.Nodes[i + 1] = spline.Nodes[i + 1] + points[i] * 0.05f;

                Vector2 position = spline.Nodes[i + 1];

                // Hitting start.x or end.x clamps the node and mirrors its push direction
                // horizontally, so later passes move it back inward.
                if (position.x < start.x)
                {
                    position.x = start.x;
                    points[i].x = -points[i].x;
                }
                if (position.x > end.x)
                {
                    position.x = end.x;
                    points[i].x = -points[i].x;
                }

                spline.Nodes[i + 1] = position;
            }

            // An inner node nearer than 0.5 to another node moves away by half the gap; a 0.4 gap
            // adds 0.2.
            for (int node1 = 0; node1 < spline.Nodes.Count; ++node1)
            {
                for (int node2 = 0; node2 < spline.Nodes.Count; ++node2)
                {
                    if (node2 != 1 && node2 != 2)
                        continue;
                    if (node1 == node2)
                        continue;

                    Vector2 delta = spline.Nodes[node2] - spline.Nodes[node1];

                    float distance = delta.magnitude;
                    if (distance < minNodeDistance)
                    {
                        delta.Normalize();
                        spline.Nodes[node2] = spline.Nodes[node2] + delta * distance * 0.5f;
                    }
                }
            }
        }
	}

	/// <summary>
	/// Samples segments+1 evenly spaced sections over FullLength into a strip 2*width wide; the
	/// mesh and lists are reused across calls.
	/// </summary>
	public void CreateMesh(float width, int segments)
	{
        if (mesh == null)
        {
            mesh = new Mesh();
            vertices = new List<Vector3>();
            triangles = new List<int>();
        }

        vertices.Clear();
        triangles.Clear();

        float stepSize = spline.FullLength / segments;

        for (int step = 0; step <= segments; ++step)
        {
            float progress = step * stepSize;
            Vector2 cur = GetPosition(progress);
            // Tangent comes from a sample 0.01 further on, rotated 90 degrees for the side offset.
            Vector2 next = GetPosition(progress + 0.01f);
            Vector2 forward = next - cur;
            forward.Normalize();
            Vector2 left = new Vector2(-forward.y, forward.x);

            Vector2 leftPos = cur + left * width;
            Vector2 rightPos = cur - left * width;

            int vertexIndex = vertices.Count;
            vertices.Add(new Vector3(leftPos.x, leftPos.y, 0.1f));
            vertices.Add(new Vector3(rightPos.x, rightPos.y, 0.1f));
            
            // Each section but the last forms two triangles with the next pair; segments 2 gives 6
            // vertices and 12 indices.
            if (step < segments)
            {
                triangles.Add(vertexIndex);
                triangles.Add(vertexIndex + 3);
                triangles.Add(vertexIndex + 1);

                triangles.Add(vertexIndex);
                triangles.Add(vertexIndex + 2);
                triangles.Add(vertexIndex + 3);
            }

        }

        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.RecalculateBounds();
        
        meshFilter.mesh = mesh;
	}

	public Vector2 GetPosition(float progress)
	{
        return spline.Evaluate(progress);
	}

	public float GetLength()
	{
        return spline.FullLength;
	}

	public float GetRealLength()
	{
        return spline.RealLength;
	}
}
