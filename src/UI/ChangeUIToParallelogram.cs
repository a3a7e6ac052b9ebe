/*
 * Skews the quads of a uGUI Image or Text into parallelograms by shifting vertices sideways. Both
 * ModifyMesh overloads read the triangle vertex stream, pass it to ModifyVertices and write the
 * shifted vertices back. The shift width comes from the first quad's height and the angle.
 */
namespace Project.UI
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    /// <summary>
    /// Image/TextコンポーネントをGeometry Shaderと同様に平行四辺形にするUGUIエフェクト
    /// </summary>
    public class ChangeUIToParallelogram : BaseMeshEffect
    {
        /// <summary>
        /// Shear angle in degrees, limited to 0 through 75 in the inspector.
        /// </summary>
        [Range(0, 75)]
        public int angle = 30;
        /// <summary>
        /// Chooses which side of each quad moves; the other side keeps its position.
        /// </summary>
        public bool isLeft;

        public override void ModifyMesh(Mesh in_mesh)
        {
            if (!IsActive()) { return; }

            var vList = new List<UIVertex>();
            // The Mesh overload round-trips through a VertexHelper to get a triangle stream, then
            // rebuilds the mesh from the modified stream.
            using (var vh = new VertexHelper(in_mesh))
            {
                vh.GetUIVertexStream(vList);
            }

            ModifyVertices(vList);

            using (var vh = new VertexHelper())
            {
                vh.AddUIVertexTriangleStream(vList);
                vh.FillMesh(in_mesh);
            }
        }
        public override void ModifyMesh(VertexHelper in_vh)
        {
            if (!IsActive()) { return; }

            var vList = new List<UIVertex>();
            in_vh.GetUIVertexStream(vList);

            ModifyVertices(vList);

            in_vh.Clear();
            in_vh.AddUIVertexTriangleStream(vList);
        }
        public void ModifyVertices(List<UIVertex> in_vList)
        {
            if (!IsActive() || in_vList == null || in_vList.Count == 0) { return; }

            // The shift is the y distance between the first two vertices times tan(angle), taken
            // from the first quad and applied to every quad; a height of 40 at 30 degrees gives
            // about 23.1.
            float skewX = (in_vList[1].position - in_vList[0].position).y * Mathf.Tan(Mathf.Deg2Rad * angle);

            // Exactly one of sx and ex equals the shift: with isLeft the vertices in the sx slots
            // move, otherwise those in the ex slots move.
            float sx = isLeft ? skewX : 0;
            float ex = isLeft ? 0 : skewX;

            // Offsets follow the six-vertex stream of one quad (two triangles) and repeat for each
            // further quad in the stream.
            List<Vector3> vPosition = new List<Vector3>();
            vPosition.Add(new Vector3(sx, 0, 0));
            vPosition.Add(new Vector3(ex, 0, 0));
            vPosition.Add(new Vector3(ex, 0, 0));
            vPosition.Add(new Vector3(ex, 0, 0));
            vPosition.Add(new Vector3(sx, 0, 0));
            vPosition.Add(new Vector3(sx, 0, 0));

            for (int i = 0; i < in_vList.Count; i++)
            {
                UIVertex v = in_vList[i];
                v.position += vPosition[i % vPosition.Count];
                in_vList[i] = v;
            }
        }
    }
}
