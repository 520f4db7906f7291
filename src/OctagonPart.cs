/*
 * Holds where one level part sits, its pivot, its side in 45-degree steps and its Z span, and
 * applies that to its transform by scaling Z so that a mesh one unit deep covers fromPos to toPos.
 * Static builders make such unit-depth meshes from the generator's octagonRadius and
 * octagonPartHeight: a slab under one octagon side, and obstacle blocks with optional wedges on
 * their edges. Both builders read OctagonGenerator.Instance, so it has to be set before they run.
 */
using UnityEngine;

public class OctagonPart : MonoBehaviour
{
    /// <summary>
    /// Picks which wedge triangles CreateObstacleMesh adds; SetAsObstacle takes it but keeps only
    /// the obstacle flag.
    /// </summary>
    public enum ObstacleJoinType
    {
        None = 0,
        Left = 1,
        Right = 2,
        LeftRight = 3
    }
    
    // pivot position of the part container
    private Vector2 pivot;
    
    // rotation side: 0, 1, 2, 3, 4, 5, 6, 7 * 45 degrees
    private int side;

    // from position (Z) of the part model
    private float fromPos;

    // to position (Z) of the part model
    private float toPos;
    
    // True if the part serves as an obstacle
    private bool isObstacle;

    private static Mesh octagonPartMesh;
    private static Mesh[] obstacleMesh;

    /// <summary>
    /// The inner face at y = -radius has half-width n1 = tan(22.5°)·radius, half the side of an
    /// octagon with that inner radius, and the outer face uses the same rule at radius plus height,
    /// so slabs turned by 45 degrees meet edge to edge.
    /// </summary>
    private static Mesh CreateOctagonPartMesh()
    {
        OctagonGenerator manager = OctagonGenerator.Instance;

        float radius = manager.octagonRadius;
        float octagonPartHeight = manager.octagonPartHeight;


        Mesh mesh = new Mesh();
        mesh.name = "OctagonPartMesh";

        // mesh vertices
        float n1 = Mathf.Tan(22.5f * Mathf.Deg2Rad) * radius;
        float n2 = Mathf.Tan(22.5f * Mathf.Deg2Rad) * (radius + octagonPartHeight);

        // octagon vertices (without calculations)
        Vector3[] octagonVertices = new Vector3[] {
            new Vector3(-n2, -radius - octagonPartHeight, 0f),
            new Vector3(n2, -radius - octagonPartHeight, 0f),

            new Vector3(n2, -radius - octagonPartHeight, 1f),
            new Vector3(-n2, -radius - octagonPartHeight, 1f),

            new Vector3(-n1, -radius, 0f),
            new Vector3(n1, -radius, 0f),

            new Vector3(n1, -radius, 1f),
            new Vector3(-n1, -radius, 1f)
        };
        
        // Ten triangles: outer face, inner face, left and right walls, and the cap at z = 0; there
        // is no cap at z = 1.
        int[] assignIndeces = new int[] { 0, 1, 2, 0, 2, 3,
                                          4, 7, 5, 5, 7, 6,
                                          0, 3, 7, 0, 7, 4,
                                          1, 5, 6, 1, 6, 2,
                                          0, 4, 1, 1, 4, 5 };

        // Every triangle gets its own three vertices, so RecalculateNormals gives each face a flat
        // normal instead of smoothing across the corners.
        Vector3[] vertices = new Vector3[5 * 3 * 2];        
        Vector2[] uvs = new Vector2[5 * 3 * 2];
        int[] indeces = new int[5 * 3 * 2];

        // part A
        for (int i = 0; i < 5 * 3 * 2; i ++)
        {            
            // One constant UV makes the whole slab sample a single spot of the texture; obstacles
            // use 0.75 instead.
            uvs[i] = new Vector2(0f, 0.25f);
            vertices[i] = octagonVertices[assignIndeces[i]];
            indeces[i] = i;
        }

        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = indeces;
        mesh.RecalculateNormals();

        return mesh;
    }

    /// <summary>
    /// Builds a block reaching height inward from y = -radius, with extra vertices 8 to 11 at
    /// ±vertexUp.x, taken from vertexUp, for the wedge triangles.
    /// </summary>
    private static Mesh CreateObstacleMesh(ObstacleJoinType joinType)
    {
        OctagonGenerator manager = OctagonGenerator.Instance;

        float radius = manager.octagonRadius;
        float octagonPartHeight = manager.octagonPartHeight;


        Mesh mesh = new Mesh();
        mesh.name = "ObstacleMesh" + joinType;

        // mesh vertices
        float n1 = Mathf.Tan(22.5f * Mathf.Deg2Rad) * radius;

        Quaternion rotation = Quaternion.Euler(0f, 0f, -45f);
        Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, rotation, Vector3.one);

        Vector2 vertexUp = m.MultiplyPoint3x4(new Vector3(-n1, radius + octagonPartHeight, 0f)); //y = (hypot + height)
        vertexUp -= new Vector2(0, radius * 2);

        Debug.Log(vertexUp.x.ToString("0.0000000"));
        Debug.Log(vertexUp.y.ToString("0.0000000"));

        // octagon vertices (without calculations)
        Vector3[] octagonVertices = new Vector3[] {
            new Vector3(-n1, -radius, 0f), //0
            new Vector3(n1, -radius, 0f), //1

            new Vector3(n1, -radius, 1f), //2
            new Vector3(-n1, -radius, 1f), //3

            new Vector3(-n1, -radius + octagonPartHeight, 0f), //4
            new Vector3(n1, -radius + octagonPartHeight, 0f), //5

            new Vector3(n1, -radius + octagonPartHeight, 1f), //6
            new Vector3(-n1, -radius + octagonPartHeight, 1f), //7

            new Vector3(-vertexUp.x, vertexUp.y, 0f), //8
            new Vector3(-vertexUp.x, vertexUp.y, 1f), //9
            new Vector3(vertexUp.x, vertexUp.y, 0f), //10
            new Vector3(vertexUp.x, vertexUp.y, 1f), //11
        };

        // The first 24 entries are the block's inner face, walls and near cap; then come 9 for a
        // wedge on vertices 8 and 9 at negative x and 9 for one on 10 and 11 at positive x.
        int[] assignIndeces = new int[] { 4, 7, 5, 5, 7, 6,
                                          0, 3, 7, 0, 7, 4,
                                          1, 5, 6, 1, 6, 2,
                                          0, 4, 1, 1, 4, 5,

                                          0, 8, 4, 7, 4, 9, 4, 8, 9,
                                          1, 5, 10, 5, 6, 11, 5, 11, 10 };

        // Holds the same 24 block entries followed only by the wedge on vertices 10 and 11.
        int[] assignIndecesLeft = new int[] { 4, 7, 5, 5, 7, 6,
                                          0, 3, 7, 0, 7, 4,
                                          1, 5, 6, 1, 6, 2,
                                          0, 4, 1, 1, 4, 5,

                                          1, 5, 10, 5, 6, 11, 5, 11, 10 };

        // Right reads the second table; Left and LeftRight read the full one, Left taking its
        // first 33 entries and LeftRight all 42.
        int[] usedAssignIndeces = assignIndeces;

        if (joinType == ObstacleJoinType.Right)
        {
            usedAssignIndeces = assignIndecesLeft;
        }


        // vertexCount is both how many table entries are read and how many unshared vertices the
        // mesh gets, 24 for None.
        int vertexCount = 6 * 4;

        if (joinType == ObstacleJoinType.Left)
        {
            vertexCount = (6 * 4) + 9;
        }

        if (joinType == ObstacleJoinType.Right)
        {
            vertexCount = (6 * 4) + 9;
        }

        if (joinType == ObstacleJoinType.LeftRight)
        {
            vertexCount = (6 * 4) + 9 + 9;
        }

        Vector3[] vertices = new Vector3[vertexCount];        
        Vector2[] uvs = new Vector2[vertexCount];
        int[] indeces = new int[vertexCount];

        // part A
        for (int i = 0; i < vertexCount; i++)
        {
            uvs[i] = new Vector2(0f, 0.75f);
            vertices[i] = octagonVertices[usedAssignIndeces[i]];
            indeces[i] = i;
        }

        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = indeces;
        mesh.RecalculateNormals();

        return mesh;
    }

    /// <summary>
    /// With the unit-depth mesh, scaling Z by toPos - fromPos stretches it over the span, e.g. 100
    /// to 180 gives scale 80; the part turns 45 degrees per side about Z and sits at the pivot and
    /// fromPos.
    /// </summary>
    public void SetPart(Vector2 pivot, int side, float fromPos, float toPos)
    {
        this.pivot = pivot;
        this.side = side;
        this.fromPos = fromPos;
        this.toPos = toPos;

        transform.localScale = new Vector3(1, 1, toPos - fromPos);
        transform.eulerAngles = new Vector3(0f, 0f, 45 * side);
        transform.position = new Vector3(pivot.x, pivot.y, fromPos);
    }

    public void SetAsOctagonPart()
    {
        isObstacle = false;
    }

    public void SetAsObstacle(ObstacleJoinType joinType)
    {
        isObstacle = true;
    }
    
    public Vector2 GetPivot()
    {
        return pivot;
    }

    public int GetSide()
    {
        return side;
    }

    public float GetFromPos()
    {
        return fromPos;
    }

    public float GetToPos()
    {
        return toPos;
    }

    /// <summary>
    /// Re-runs SetPart so the transform scale and position follow the new bound.
    /// </summary>
    public void SetFromPos(float newFromPos)
    {
        SetPart(pivot, side, newFromPos, toPos);
    }

    public void SetToPos(float newToPos)
    {
        SetPart(pivot, side, fromPos, newToPos);
    }
    
    public bool IsObstacle()
    {
        return isObstacle;
    }
}
