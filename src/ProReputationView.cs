/*
 * Draws a reputation value out of 100 as two image fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProReputationView : MonoBehaviour {

    public Image uiPositiveFeedback;
    public Image uiNegativeFeedback;

	public void Init (int reputation) {
        const float radius = 100.0f;
        float positive = (float) reputation / radius;
        float negative = (1.0f - positive);

        // positive + negative equals 1, so the negative image is full and the positive one covers
        // part of it; reputation 75 gives 0.75.
        uiNegativeFeedback.fillAmount = positive + negative;
        uiPositiveFeedback.fillAmount = positive;
	}

}
