/*
 * Adds extra letter spacing to a UI Text by moving mesh vertices right. Line turns each text line
 * into a span of the triangle vertex stream, six vertices per character, and ModifyMesh shifts
 * every character after each line's first by its position in the line times _textSpacing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Line
{
    int _startVertexIndex;
    public int StartVertexIndex
    {
        get { return _startVertexIndex; }
    }

    int _endVertexIndex;
    public int EndVertexIndex
    {
        get { return _endVertexIndex; }
    }

    int _vertexCount;
    public int VertexCount
    {
        get { return _vertexCount; }
    }
    
    
    public Line(int startVertexIndex, int length)
    {
        _startVertexIndex = startVertexIndex;
        // Six stream vertices per character (two triangles): start 0, length 3 covers vertices 0
        // to 17.
        _endVertexIndex = (length * 6) - 1 + startVertexIndex;
        _vertexCount = length * 6;
    }
}

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1f;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }

        Text text = GetComponent<Text>();
        if (text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }

        List<UIVertex> verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);
        int count = vh.currentIndexCount;
        string[] lines = text.text.Split('\n');
        Line[] charLineArray = new Line [lines.Length];
        for (int i = 0; i < charLineArray.Length; i++)
        {
            if (i == 0)
            {
                // Every line but the last counts one extra character for its newline, so the next
                // span begins after it.
                charLineArray[i] = new Line(0, lines[i].Length + 1);
                continue;
            }
            else if (i > 0 && i < charLineArray.Length - 1)
            {
                charLineArray[i] = new Line(charLineArray[i - 1].EndVertexIndex + 1, lines[i].Length + 1);
            }
            else
            {
                charLineArray[i] = new Line(charLineArray[i - 1].EndVertexIndex + 1, lines[i].Length);
            }
        }

        UIVertex vertex;
        for (int i = 0; i < charLineArray.Length; i++) {
            // Starting six vertices in keeps each line's first character in place; e.g. vertex 13
            // of a line starting at 0 is character 2 and moves 2 * _textSpacing.
            for (int j = charLineArray[i].StartVertexIndex + 6; j <= charLineArray[i].EndVertexIndex; j++)
            {
                if (j < 0 || j >= verts.Count)
                {
                    continue;
                }

                vertex = verts[j];
                vertex.position += new Vector3(_textSpacing * ((j - charLineArray[i].StartVertexIndex) / 6), 0, 0);
                verts[j] = vertex;
                // Stream positions 0, 1, 2 and 4 of a character are quad vertices 0 to 3
                // (positions 3 and 5 repeat 2 and 0), so only they are written back to the helper.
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
}
