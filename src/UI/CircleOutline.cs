using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Project.UI
{
	/// <summary>
	/// Outline drawn as m_count copies set around an ellipse with effectDistance as its radii,
	/// giving a rounder edge than the four copies of Outline.
	/// </summary>
	public sealed class CircleOutline : Outline
	{
		[SerializeField] private int m_count = 8;
		public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
                return;

            List<UIVertex> verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);

            // Each pass adds a copy of the block the pass before it added, so the capacity set
            // here is only a first guess.
            int neededCpacity = verts.Count * 5;
            if (verts.Capacity < neededCpacity)
                verts.Capacity = neededCpacity;

            int start = 0;
            int end = verts.Count;

            for (int i = 0; i < m_count; i++)
            {
                float x = Mathf.Sin(Mathf.PI * 2 * i / m_count) * effectDistance.x;
                float y = Mathf.Cos(Mathf.PI * 2 * i / m_count) * effectDistance.y;
                ApplyShadow(verts, effectColor, start, verts.Count, x, y);
                // The next pass copies only the block this pass added, so the vertex count grows
                // by the first count each time, e.g. 8 passes give 9 times the first count.
                start = end;
                end = verts.Count;
            }
            
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
	}
}
