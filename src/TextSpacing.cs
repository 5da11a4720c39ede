/*
 * Spreads the characters of a Text apart: the n-th character of each line moves n * AddX right.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float AddX;

    List<UIVertex> vertexs = new List<UIVertex>();

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
            return;
        Text text = GetComponent<Text>();
        if (text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }

        vertexs.Clear();
        vh.GetUIVertexStream(vertexs);
        // Six stream vertices per character, the newline included, as in TextScale.
        string[] lineList = text.text.Split('\n');
        int lineStart = 0;
        for (int i = 0; i < lineList.Length; i++)
        {
            for (int c = 0; c < lineList[i].Length; c++)
            {
                for (int k = 0; k < 6; k++)
                {
                    int j = lineStart + c * 6 + k;
                    if (j >= vertexs.Count) return;
                    UIVertex vertex = vertexs[j];
                    vertex.position.x += AddX * c;
                    vertexs[j] = vertex;
                    // Stream slots 0-2 are quad vertices 0-2 and slot 4 is vertex 3.
                    if (k <= 2)
                    {
                        vh.SetUIVertex(vertex, j / 6 * 4 + k);
                    }
                    if (k == 4)
                    {
                        vh.SetUIVertex(vertex, j / 6 * 4 + 3);
                    }
                }
            }
            lineStart += (lineList[i].Length + 1) * 6;
        }
    }
}
