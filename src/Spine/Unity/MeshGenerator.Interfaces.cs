using UnityEngine;

namespace Spine.Unity {
	public delegate void MeshGeneratorDelegate (MeshGeneratorBuffers buffers);

	/// <summary>
	/// Contains a snapshot of the mesh attribute buffers.
	/// Used by <see cref="MeshGeneratorDelegate"/> and <see cref="SkeletonRendererInstruction.rawVertexDataBuffer"/>.</summary>
	public struct MeshGeneratorBuffers {
		/// <summary>
		/// The arrays may be longer than vertexCount; only the first vertexCount entries belong to
		/// the mesh. Copying this struct copies the array references, not their contents.
		/// </summary>
		public int vertexCount;
		public Vector3[] vertexBuffer;
		public Vector2[] uvBuffer;
		public Color32[] colorBuffer;
		public MeshGenerator meshGenerator;
	}
}
