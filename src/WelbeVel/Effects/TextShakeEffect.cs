/*
 * Jitters each Text every frame by a random offset from its resting position, which Awake
 * captures. SetTextValue writes one string to all of them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Effects
{
	public partial class TextShakeEffect : MonoBehaviour
	{
		public Text[] TextObjects;
		public float MaxScakeX;
		public float MaxScakeY;

		protected Vector3[] TextPositions;

		protected virtual void Awake()
		{
			// Positions line up by index with TextObjects; null entries keep a zero vector and are
			// skipped in Update.
			TextPositions = new Vector3[TextObjects.Length];

			for(int i = 0; i < TextObjects.Length; i++)
			{
				Text textObject = TextObjects[i];

				if (textObject != null)
				{
					TextPositions[i] = textObject.transform.localPosition;
				}
			}
		}

		public virtual void SetTextValue(string value)
		{
			foreach(Text textObject in TextObjects)
			{
				if (textObject != null)
					textObject.text = value;
			}
		}

		protected virtual void Update()
		{
			for(int i = 0; i < TextObjects.Length; i++)
			{
				Text textObject = TextObjects[i];
				if (textObject != null)
                {
                    // The offset lies in [0, MaxScakeX] × [0, MaxScakeY], so text moves only right
                    // and up. Because each frame starts from the stored position, offsets never
                    // build up.
                    textObject.transform.localPosition = TextPositions[i] + new Vector3(Random.Range(0, MaxScakeX), Random.Range(0, MaxScakeY), 0);
                }
            }
		}
	}
}
