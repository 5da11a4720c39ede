/*
 * Scales each character of a Text about one corner of its own quad, then shifts it by offSet.
 * ModifyMesh splits the text at newlines into Line ranges of the six-vertex triangle stream, edits
 * each vertex against its character's anchor corner and writes the changed corners back into the
 * VertexHelper.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextScale")]
public class TextScale : BaseMeshEffect
{
    public Vector2 offSet;

    public Vector2 scale = Vector2.one;
    public TextScaleAlign align;

    private Text _txt;

    List<UIVertex> vertexs = new List<UIVertex>();

    private Text Txt
    {
        get
        {
            if (_txt == null)
            {
                _txt = GetComponent<Text>();
            }

            return _txt;
        }
    }

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
            return;
        Text text = Txt;
        if (text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }

        vertexs.Clear();
        vh.GetUIVertexStream(vertexs);
        // Each character, newline included, counts as six stream vertices. For "ab\ncd", line one
        // spans 0–17 and line two 18–29, since the last line has no newline.
        string[] lineList = text.text.Split('\n');
        Line[] lines = new Line[lineList.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            if (i == 0)
            {
                lines[i] = new Line(0, lineList[i].Length + 1);
            }
            else if (i > 0 && i < lines.Length - 1)
            {
                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, lineList[i].Length + 1);
            }
            else
            {
                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, lineList[i].Length);
            }
        }

        int alignIndex = GetAlignIndex();
        for (int i = 0; i < lines.Length; i++)
        {
            Line line = lines[i];
            for (int j = line.StartVertexIndex; j <= line.EndVertexIndex; j++)
            {
                if (j < 0 || j >= vertexs.Count) continue;
                // pureIndex is the chosen corner within the same character's six vertices.
                int pureIndex = j - j % 6 + alignIndex;
                if (pureIndex >= vertexs.Count || pureIndex < 0) continue;
                // An anchor already edited (an earlier slot) has moved by offSet alone; undo that.
                Vector2 linePos = (Vector2)vertexs[pureIndex].position - (pureIndex < j ? offSet : Vector2.zero);

                UIVertex vertex = vertexs[j];
                Vector2 pOffSet = (Vector2)vertex.position - linePos;
                pOffSet.x = pOffSet.x * scale.x;
                pOffSet.y = pOffSet.y * (scale.y);
                // Anchor (10,0), vertex (20,5), scale (2,1) and zero offSet give (30,5).
                vertex.position = linePos + offSet + pOffSet;

                vertexs[j] = vertex;
                // Stream triangles are quad vertices 0,1,2 and 2,3,0, so slots 0–2 map to vertices
                // 0–2 and slot 4 to vertex 3; for example, j = 10 writes vertex 7.
                if (j % 6 <= 2)
                {
                    vh.SetUIVertex(vertex, j / 6 * 4 + j % 6);
                }

                if (j % 6 == 4)
                {
                    vh.SetUIVertex(vertex, j / 6 * 4 + j % 6 - 1);
                }
            }
        }
    }


    /// <summary>
    /// Anchor slot: 0 top-left, 1 top-right, 2 bottom-right, 4 bottom-left; any other value uses 0.
    /// </summary>
    private int GetAlignIndex()
    {
        int res = 0;
        switch (align)
        {
            case TextScaleAlign.LeftBottom:
                res = 4;
                break;
            case TextScaleAlign.LeftTop:
                res = 0;
                break;
            case TextScaleAlign.RightBottom:
                res = 2;
                break;
            case TextScaleAlign.RightTop:
                res = 1;
                break;
        }

        return res;
    }
}

/// <summary>
/// Inclusive stream-vertex range of one text line: length 3 starting at 18 ends at 35.
/// </summary>
public class Line
{
    public Line(int startVertexIndex, int length)
    {
        this._startVertexIndex = startVertexIndex;
        this._endVertexIndex = length * 6 - 1 + startVertexIndex;
        this._vertexCount = length * 6;
    }

    private int _startVertexIndex;

    public int StartVertexIndex
    {
        get { return _startVertexIndex; }
    }

    private int _endVertexIndex;

    public int EndVertexIndex
    {
        get { return _endVertexIndex; }
    }

    private int _vertexCount;

    public int VertexCount
    {
        get { return _vertexCount; }
    }
}
