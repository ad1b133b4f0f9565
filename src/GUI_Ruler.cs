/*
 * Scrolling tape scale: subclasses supply a current value and a target. Awake requires a first
 * child holding the tick labels. Update smooths the value, rewrites the labels when it crosses a
 * step, places the target marker and scrolls both the texture and the labels.
 */
using UnityEngine;

public class GUI_Ruler : MonoBehaviour {
		// Make a game object for the target value marker
		public Transform targetValue;
		public float ratio = 0.1f;
		public float textureU = 1f;
		public float textureV = 10f;
		public float labelStep = -16f;
		public int stepValue = 20;
		private int currentScaleFactor = -1;
		private Transform tickLabel;
		private UITexture texture;
		private UILabel[] labels;
		private float currentValue;
		
		void Awake() {
			texture = GetComponent<UITexture>();
			tickLabel = transform.GetChild(0);
			labels = tickLabel.GetComponentsInChildren<UILabel>();
		}
		void Start () {
		
		}
		
		protected virtual float getValue () { return 0f; }
		protected virtual float getTargetValue () { return 0f; }

		void OnEnable() {
			currentValue = getValue();
		}
		
		void Update() {
			
			float val = getValue();

			currentValue = Mathf.Lerp(currentValue, val, Time.deltaTime);

			// The cast applies before the division, so this is integer division: 130 with a step
			// of 20 gives 6.
			int scaleFactor = (int)currentValue / stepValue;
			if (currentScaleFactor != scaleFactor) {
				currentScaleFactor = scaleFactor;
				// The labels count down from the value's step plus 2.5 steps: 130 gives 170, 150,
				// 130 and so on.
				int start = currentScaleFactor * stepValue + (int)(stepValue * 2.5f);
				foreach (var label in labels) {
					label.text = start.ToString();
					start -= stepValue;
				}
			}


			// The marker offset is clamped to 4.5 label steps each way. A target of 150 against
			// 130, with a ratio of 0.1, gives 20*0.1*-16 = -32, well inside ±72.
			float y = Mathf.Clamp((getTargetValue() - currentValue) * ratio * labelStep, labelStep * 4.5f, -labelStep * 4.5f);
			targetValue.transform.localPosition = Vector3.down * y;


			// The texture wraps every 1/ratio units, and the labels shift back every two label
			// spacings, so the tape looks continuous.
			texture.uvRect = new Rect(0, (currentValue * ratio) % 1f, textureU, textureV);
			tickLabel.localPosition = Vector3.up * ((currentValue * ratio) % 2f) * labelStep;
		}
}
