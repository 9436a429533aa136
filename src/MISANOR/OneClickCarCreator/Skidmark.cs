/*
 * Keeps the skid mark sections the wheels lay, in a ring of maxMarks entries that reuses the
 * oldest. AddSkidMark stores one section and returns its index; a wheel passes that index back
 * with its next point, and the new section is linked to that one: both get the left and right
 * edges of a markWidth strip across the direction between them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MISANOR.OneClickCarCreator
{
	public class Skidmark : MonoBehaviour
	{
		public int maxMarks = 1024;
		public float markWidth = 0.3f;
		/// <summary>
		/// Lift above the ground along the normal.
		/// </summary>
		public float groundOffset = 0.02f;

		public List<SkidMarkSection> sections;
		private int nextIndex = 0;

		void Awake()
		{
			// Made here so a copy made by Instantiate never shares the prefab's list.
			this.sections = new List<SkidMarkSection>();
		}

		/// <summary>
		/// lastIndex is -1 to start a new strip. Intensity is clamped to 0..1.
		/// </summary>
		public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
		{
			SkidMarkSection section = new SkidMarkSection();
			section.pos = pos + this.groundOffset * normal;
			section.normal = normal;
			section.intensity = Mathf.Clamp01(intensity);
			section.lastIndex = lastIndex;

			if (lastIndex >= 0 && lastIndex < this.sections.Count)
			{
				SkidMarkSection last = this.sections[lastIndex];
				Vector3 side = Vector3.Cross(section.pos - last.pos, normal).normalized;

				section.posl = section.pos + 0.5f * this.markWidth * side;
				section.posr = section.pos - 0.5f * this.markWidth * side;
				section.tangent = new Vector4(side.x, side.y, side.z, 1);

				// The first section of a strip gets its edges from the second one.
				if (last.lastIndex == -1)
				{
					last.posl = last.pos + 0.5f * this.markWidth * side;
					last.posr = last.pos - 0.5f * this.markWidth * side;
					last.tangent = section.tangent;
				}
			}

			int index = this.nextIndex;
			if (index < this.sections.Count)
			{
				this.sections[index] = section;
			}
			else
			{
				this.sections.Add(section);
			}
			this.nextIndex = (index + 1) % this.maxMarks;

			return index;
		}
	}
}
