/*
 * Builds the flat wheel-face mesh for a given number of sections and hands it to a mesh filter.
 * UpdateMesh picks one color palette for the whole wheel, then calls CreatePieMesh once per
 * section with shared vertex, color, UV and triangle lists. Each slice appends after the previous
 * one and offsets its indices by the list counts at entry. The finished lists become a new mesh
 * that replaces the one in the mesh field.
 */
using System.Collections.Generic;

public class SpinTheWheelCenter : UnityEngine.MonoBehaviour
{
	public UnityEngine.MeshFilter centerMeshFilter;
	public SegmentColors[] segmentColors;
	UnityEngine.Mesh mesh;

	[System.Serializable]
	public class SegmentColors
	{
		public UnityEngine.Color[] colors;
		
		public UnityEngine.Color GetColor(int index)
		{
			// Wraps the index so a short palette repeats around the wheel; with three colors,
			// section 4 gets colors[1].
			return colors[index % colors.Length];
		}
		
		public bool IsMatch(int numberOfColors)
		{
			// True when the section count divides evenly by the palette size, so the pattern
			// closes cleanly at the seam; 12 sections match a 4-color palette (12 % 4 = 0) but not
			// a 5-color one.
			return numberOfColors % colors.Length == 0;
		}
	}

	private SegmentColors GetSegmentColors(int numberOfColors)
	{
		// The first matching palette in array order wins, and entry 0 is the fallback, so the
		// array needs at least one entry.
		for (int i = 0; i < segmentColors.Length; ++i)
		{
			if (segmentColors[i].IsMatch(numberOfColors))
			{
				return segmentColors[i];
			}
		}

		//default to the first one
		return segmentColors[0];
	}

	public void UpdateMesh(int numberOfSections)
	{
		if (mesh == null)
		{
			mesh = new UnityEngine.Mesh();
		}
		mesh.Clear();

		List<UnityEngine.Vector3> verts = new List<UnityEngine.Vector3>();
		List<UnityEngine.Vector2> uvs = new List<UnityEngine.Vector2>();
		List<UnityEngine.Color> vertColors = new List<UnityEngine.Color>();
		List<int> tris = new List<int>();


		SegmentColors segmentColors = GetSegmentColors(numberOfSections);

		float radius = 0.95f;
		
		float fAngle = 360.0f / numberOfSections;
		for (int i = 0; i < numberOfSections; ++i)
		{
			// Each slice spans 360/n degrees and gets 64/n fan steps by integer division; 12
			// sections give 30 degrees and 5 steps each.
			CreatePieMesh(UnityEngine.Vector3.zero, radius, i*fAngle, i*fAngle+fAngle, 64/ numberOfSections, verts, vertColors, tris, uvs, segmentColors.GetColor(i));
		}

		// A fresh mesh is assigned here, so the mesh cleared above is not the one displayed; the old
		// one is destroyed, so meshes do not pile up.
		UnityEngine.Object.Destroy(mesh);
		mesh = new UnityEngine.Mesh();
		mesh.vertices = verts.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.colors = vertColors.ToArray();
		mesh.triangles = tris.ToArray();
		
		centerMeshFilter.mesh = mesh;
	}
	
	// internal utility method used by the function above
	private static void CreatePieMesh(UnityEngine.Vector3 center, float radius, float startAngle, float endAngle, int segments, 
	                                  List<UnityEngine.Vector3> positions, List<UnityEngine.Color> colors, List<int> triangles, List<UnityEngine.Vector2> uvs, 
	                                  UnityEngine.Color color, float zPos = 0.0f, bool dontCreateGlow = false)
	{
		// Triangle indices below are relative to this count, so slices appended to the same lists
		// don't collide.
		int firstVertex = positions.Count;
		
		startAngle *= UnityEngine.Mathf.Deg2Rad;
		endAngle *= UnityEngine.Mathf.Deg2Rad;
		
		float angleDelta = (endAngle-startAngle) / segments;
		float segmentDelta = UnityEngine.Mathf.PI / segments;
		
		// Runs segments + 1 times so both the start and the end rim point exist; each pass adds a
		// center vertex at an even position and a rim vertex at an odd one.
		for (int i = 0; i <= segments; ++i)
		{
			float angle = startAngle + (angleDelta * i);
			float factor = UnityEngine.Mathf.Sin(segmentDelta * i); //just to make it look cooler
			
			// Sine for x and cosine for y put angle zero on +y, sweeping toward +x as the angle
			// grows.
			UnityEngine.Vector2 direction = new UnityEngine.Vector2(UnityEngine.Mathf.Sin(angle), UnityEngine.Mathf.Cos(angle));
			UnityEngine.Vector3 pos1 = new UnityEngine.Vector3(direction.x * (radius), direction.y * (radius), zPos);
			UnityEngine.Vector3 pos2 = new UnityEngine.Vector3(0, 0, zPos);
			
			// 0, 2, 4, 6, 8          std tri
			positions.Add(pos2);
			
			// 1, 3, 5, 7, 9          extra tri
			positions.Add(pos1);
			
			uvs.Add(new UnityEngine.Vector2(0,0));
			uvs.Add(new UnityEngine.Vector2(0,1));
			colors.Add(color);
			colors.Add(color);
		}
		
		// When set, the fan vertices are still appended, but no triangles or edge strips are
		// added.
		if (dontCreateGlow)
		{
			return;
		}
		
		int facesPerSegment = 2; //normally this would be the angles_per_segment, but since there's only 2 tri's we're just using 2
		for (int i = 0; i < segments; i++) 
		{ 
			// Step i joins center 2i, rim 2i+1, rim 2i+3 and center 2i+2 as two triangles; the
			// first step uses 0,1,3 and 0,3,2.
			int offset = firstVertex + i * facesPerSegment; 
			triangles.Add(offset); 
			triangles.Add(offset + 1); 
			triangles.Add(offset + facesPerSegment + 1);

			triangles.Add(offset + 0);
			triangles.Add(offset + facesPerSegment + 1);
			triangles.Add(offset + facesPerSegment);
		}
		
		
		//add the decoration on the edges.
		float offsetDist = 0.085f;
		// center is a struct copy, so this z nudge affects only the edge strips, putting them
		// 0.025 lower in z than the slice center.
		center.z = (center.z) - 0.025f;
		int startEdgeVertex = positions.Count;
		UnityEngine.Vector3 startDirection = new UnityEngine.Vector3(UnityEngine.Mathf.Sin(startAngle), UnityEngine.Mathf.Cos(startAngle), 0);
		// This is the start direction turned toward increasing angle, so the 0.085-wide strip lies
		// inside the slice along its start edge.
		UnityEngine.Vector3 perp = new UnityEngine.Vector3(startDirection.y, -startDirection.x, 0);
		positions.Add(center);
		positions.Add(center + perp * offsetDist);
		positions.Add(center + startDirection * radius + perp * offsetDist);
		positions.Add(center + startDirection * radius);
		// U runs from 0.45 on the radial line to 1 on the offset side, and V runs from 0 at the
		// center to 1 at the rim.
		uvs.Add(new UnityEngine.Vector2(0.45f, 0));
		uvs.Add(new UnityEngine.Vector2(1,0));
		uvs.Add(new UnityEngine.Vector2(1,1));
		uvs.Add(new UnityEngine.Vector2(0.45f,1));
		
		triangles.Add(startEdgeVertex);
		triangles.Add(startEdgeVertex + 1);
		triangles.Add(startEdgeVertex + 2);
		
		triangles.Add(startEdgeVertex);
		triangles.Add(startEdgeVertex + 2);
		triangles.Add(startEdgeVertex + 3);
		
		UnityEngine.Color color1 = new UnityEngine.Color(1f,1f,1f, 0.4f);
		colors.Add(color1);
		colors.Add(color1);
		colors.Add(color1);
		colors.Add(color1);
		
		//second edge
		int endEdgeVertex = positions.Count;
		UnityEngine.Vector3 endDirection = new UnityEngine.Vector3(UnityEngine.Mathf.Sin(endAngle), UnityEngine.Mathf.Cos(endAngle), 0);
		// This is the end direction turned toward decreasing angle, so this strip also falls
		// inside the slice along its end edge.
		UnityEngine.Vector3 perp2 = new UnityEngine.Vector3(-endDirection.y, endDirection.x, 0);
		positions.Add(center);
		positions.Add(center + perp2 * offsetDist);
		positions.Add(center + endDirection * radius + perp2 * offsetDist);
		positions.Add(center + endDirection * radius);
		uvs.Add(new UnityEngine.Vector2(0.45f, 0));
		uvs.Add(new UnityEngine.Vector2(1,0));
		uvs.Add(new UnityEngine.Vector2(1,1));
		uvs.Add(new UnityEngine.Vector2(0.45f,1));
		
		triangles.Add(endEdgeVertex);
		triangles.Add(endEdgeVertex + 1);
		triangles.Add(endEdgeVertex + 2);
		
		triangles.Add(endEdgeVertex);
		triangles.Add(endEdgeVertex + 2);
		triangles.Add(endEdgeVertex + 3);
		
		UnityEngine.Color color2 = new UnityEngine.Color(1f,1f,1f, 0.4f);
		colors.Add(color2);
		colors.Add(color2);
		colors.Add(color2);
		colors.Add(color2);
	}
}
