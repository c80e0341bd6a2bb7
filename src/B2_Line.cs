/*
 * Stores a 2D segment and computes a unit normal for it in the constructor.
 */
using UnityEngine;

public class B2_Line
{
    public Vector2 m_vStartPoint;
    public Vector2 m_vEndPoint;

    public Vector2 m_vNorLine;

    public B2_Line(Vector2 _start, Vector2 _end)
    {
        m_vStartPoint = _start;
        m_vEndPoint = _end;

        Vector3 _edgeUpVec3 = _end - _start;
        Vector3 _edgeDownVec3 = _end - _start;

        _edgeUpVec3.z = 1.0f;
        _edgeDownVec3.z = -1.0f;
        // Crossing the edge tilted up and then down in z gives (-2dy, 2dx, 0), so the normal is
        // the edge turned 90° counterclockwise: from (0,0) to (1,0) it is (0,1). A zero-length
        // edge gives a zero normal.
        Vector3 _cVec3 = Vector3.Cross(_edgeUpVec3.normalized, _edgeDownVec3.normalized);
        m_vNorLine = new Vector2(_cVec3.x, _cVec3.y).normalized;
    }

    public static B2_Line CreateLine(Vector2 _start, Vector2 _end)
    {
        return new B2_Line(_start, _end);
    }
}
