/*
 * Builds a radar-chart mesh from six values. Each value scales the Point vector, which is rotated
 * a further -60 degrees about Z for each axis. The six tips are joined to a center vertex by
 * triangles. Awake draws the unit hexagon, and each SetHexagonValues call replaces the
 * MeshFilter's mesh with a new one tinted by Color.
 */
using UnityEngine;

/// <summary>
/// 六边形雷达图
/// </summary>
[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class Hexagon : MonoBehaviour
{
    private MeshFilter _meshFilter;
    //六边形各顶点到圆心的距离
    public Vector3 Point = new Vector3(0, 1, 0);
    public Color Color;
    //图表所用的顶点数
    private int _numberOfPoints = 6;

    void Awake()
    {
        _meshFilter = GetComponent<MeshFilter>();
        SetHexagonValues(1f, 1f, 1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// 设定图表的数值
    /// </summary>
    public void SetHexagonValues(float ll,float zl,float nl,float js,float xy,float mj)
    {
        float[] _value = new float[] { ll, zl, nl, js, xy, mj };
        //存储顶点三维坐标的数组
        Vector3[] _verticies = new Vector3[_numberOfPoints + 1];
        //存储图表所有三角形的数组
        int[] _triangles = new int[_numberOfPoints * 3];

        //任意俩个点之间的夹角
        float _deg = -360f / _numberOfPoints;

        //记录数组顶点数的索引
        int verticiesIndex = 1;
        //记录数组三角形定点数的索引
        int triangleIndex = 1;
        while (verticiesIndex < _verticies.Length)
        {
            // Index 0 is never written, so it stays Vector3.zero as the center. For example, with
            // Point (0,1,0) and value 0.5 at index 2, rotating by -60 degrees gives (0.866,0.5,0),
            // scaled to (0.433,0.25,0).
            _verticies[verticiesIndex] = Quaternion.Euler(0, 0, _deg * (verticiesIndex - 1)) * Point * _value[verticiesIndex-1];
            //设置数组中的顶点组成时间图表的三角形
            _triangles[triangleIndex] = verticiesIndex;
            _triangles[triangleIndex + 1] = verticiesIndex + 1;

            ++verticiesIndex;
            triangleIndex = triangleIndex + 3;
        }

        //设置数组中最后一个三角形，使其闭合
        _triangles[_triangles.Length - 1] = 1;

        //给颜色列表中的顶点都每一个相同的颜色
        Color[] _colors = new Color[_verticies.Length];
        for (int i = 0; i < _verticies.Length; i++)
        {
            _colors[i] = Color;
        }
        //最后在图表中设置顶点和三角形的集合，在设置器顶点颜色
        _meshFilter.mesh = new Mesh { vertices = _verticies, triangles = _triangles, colors = _colors };
    }

}
