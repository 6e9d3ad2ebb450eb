/*
 * Builds a flat banner mesh from two rows of randomly jittered screen-space points. The rows are
 * pushed up and down by half the banner height. The points are then converted to world space
 * relative to the camera's x and stitched into triangles. The UVs keep the screen-space
 * coordinates.
 */
using UnityEngine;

public class BannerMesh : MonoBehaviour {

	public float bannerHeight;
	public float smooth = 20;
	private int shapeDetail = 4;

	public void initWithLineCount (int lineCount)
	{
		// Each line beyond the first adds 50 to the height and raises the banner by 0.9 units.
		bannerHeight += (lineCount-1)*50;
		this.transform.localPosition = new Vector2(0,-1.2f+(lineCount-1)*0.9f);
		Vector2[] newVertices1 = GetNPoints(shapeDetail);
		for(int i = 0; i<newVertices1.Length; i++)
		{
			Vector2 temp = newVertices1[i];
			temp.y += Screen.width/Camera.main.orthographicSize* bannerHeight * 0.5f;
			newVertices1[i] = temp;
		}
		Vector2[] newVertices2 = GetNPoints(shapeDetail);
		for(int i = 0; i<newVertices2.Length; i++)
		{	
			Vector2 temp = newVertices2[i];
			temp.y -= Screen.width/Camera.main.orthographicSize* bannerHeight * 0.5f;
			newVertices2[i] = temp;
		}
		// The top row fills indices 0..shapeDetail-1 and the bottom row fills
		// shapeDetail..2*shapeDetail-1.
		Vector3[] newVertices = new Vector3[2 * shapeDetail];
		for(int i = 0; i<newVertices.Length; i++)
		{	
			if(i< newVertices.Length/2)
			{
				newVertices[i] = newVertices1[i];
			}
			else
			{
				newVertices[i] = newVertices2[i-newVertices.Length/2];
			}
		}	
		Vector2[] newUV = new Vector2[newVertices.Length];
		for(int i = 0; i< newUV.Length; i++)
		{
			newUV[i] = new Vector2(newVertices[i].x, newVertices[i].y);
		}
		for(int i = 0; i<newVertices.Length;i++)
		{
			newVertices[i] = Camera.main.ScreenToWorldPoint(newVertices[i]);
			newVertices[i] =new Vector2(newVertices[i].x - Camera.main.transform.position.x, newVertices[i].y) ;
	
		}
		// With shapeDetail 4 this gives 6 triangles: (0,1,5), (1,2,6) and (2,3,7) from the first
		// half, then (4,0,5), (5,1,6) and (6,2,7).
		int newShapeDetail = 2*shapeDetail - 2;
		int[] allTriangles = new int[ 3* newShapeDetail ];
		int allTrianglesIndex = 0;
		
		for(int i = 0; i< newShapeDetail; i++)
		{
			if(i<(newShapeDetail/2))
			{
				allTriangles[allTrianglesIndex] = i;allTrianglesIndex++;
				allTriangles[allTrianglesIndex] = (i+1) ;allTrianglesIndex++;
				allTriangles[allTrianglesIndex] = i + shapeDetail + 1 ;allTrianglesIndex++;
			}
			else
			{
				allTriangles[allTrianglesIndex] = i + 1;allTrianglesIndex++;
				allTriangles[allTrianglesIndex] = i - shapeDetail + 1 ;allTrianglesIndex++;
				allTriangles[allTrianglesIndex] = i + 2 ;allTrianglesIndex++;
			}
		}
		
		Mesh banner = new Mesh();
		
		GetComponent<MeshFilter>().mesh = banner;
		
		banner.vertices = newVertices;
		
		banner.uv = newUV;
		Vector3[] newNormal = new Vector3[banner.vertexCount];
		
		for( int i = 0; i< banner.vertexCount; i++)
		{
			newNormal[i] = - Vector3.forward;
		}
		banner.normals = newNormal;
		
		banner.triangles = allTriangles;
		banner.RecalculateBounds();
		banner.Optimize();
	}
	
	private Vector2[] GetNPoints(int pointNum)
	{
		Vector2[] temp = new Vector2[pointNum];
		// The first point sits at x=0 and the last at Screen.width. The points between step right
		// by a random amount from width/10 to width/pointNum-1, and every y is mid-screen plus
		// 0..smooth.
		temp[0] = new Vector2(0.0f, Screen.height*0.5f + Random.Range(0f, smooth)); 
		for(int i = 1; i<pointNum - 1; i++)
		{
			float xConst = Random.Range(Screen.width/10f, (float)(Screen.width/pointNum-1));
			temp[i] = new Vector2(temp[i-1].x + xConst, Screen.height*0.5f + Random.Range(0f, smooth));
		}
		temp[pointNum - 1] = new Vector2((float)Screen.width, Screen.height*0.5f + Random.Range(0f, smooth));		
		return temp;
	}
}
