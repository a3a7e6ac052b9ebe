// Stand-in for Unity's UnityEngine.UI.VertexHelper, BaseMeshEffect, Shadow and Outline: vertex lists are edited as asked; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Holds a triangle stream: three vertices per triangle.
    public class VertexHelper : IDisposable
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();

        public VertexHelper()
        {
        }

        // The stand-in Mesh holds no geometry, so there is nothing to read from it.
        public VertexHelper(Mesh m)
        {
        }

        public void Clear() => vertices.Clear();

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(vertices);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts) => vertices.AddRange(verts);

        // The stand-in Mesh holds no geometry, so nothing is written to it.
        public void FillMesh(Mesh mesh)
        {
        }

        public void Dispose() => vertices.Clear();
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public virtual void ModifyMesh(Mesh mesh)
        {
            using (var vh = new VertexHelper(mesh))
            {
                ModifyMesh(vh);
                vh.FillMesh(mesh);
            }
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    public abstract class Shadow : BaseMeshEffect
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        [SerializeField] private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        public Color effectColor => m_EffectColor;

        public Vector2 effectDistance => m_EffectDistance;

        // Appends a copy of verts[start..end) and turns the originals into the shadow: moved by (x, y), in color.
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                var vertex = verts[i];
                verts.Add(vertex);
                vertex.position += new Vector3(x, y, 0f);
                vertex.color = color;
                verts[i] = vertex;
            }
        }
    }

    public abstract class Outline : Shadow
    {
    }
}
