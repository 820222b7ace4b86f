/*
 * Moves a UI container each frame so it follows the balloon vertically, with an offset that shifts
 * with the balloon's speed.
 */
using UnityEngine;

public class LevelMovement : Service<LevelMovement>
{
	[SerializeField]
	private float normalizationSpeed;
	
	[SerializeField]
	private float followSpeed;
	
	[SerializeField]
	private float distanceFromCenter;
	
	private RectTransform rectTransform;
	
	private float normalizedInterpolated;
	// Use this for initialization
	private void Start ()
	{
		rectTransform = GetComponent<RectTransform>();
		
		float currentAspect = Screen.width/(float)Screen.height;
		
		float originalAspect = 9 / 16.0f;
		
		// Scales the offset from a 9:16 design to the current aspect: 100 on a 0.75 screen becomes
		// 100 / 0.75 * 0.5625 = 75.
		distanceFromCenter = distanceFromCenter / currentAspect * originalAspect;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		Vector2 anchoredPosition = rectTransform.anchoredPosition;
		
		// Eases toward the balloon's speed ratio by a fraction set by normalizationSpeed and the
		// frame time, so speed changes shift the view gradually.
		normalizedInterpolated += (Service<Balloon>.Instance.normalizedSpeed - normalizedInterpolated) * normalizationSpeed * Time.deltaTime;

		// Half the screen height, converted by the ratio of the canvas reference width to the
		// pixel width.
		float halfScreenSize = Service<Hub>.Instance.canvasScaler.referenceResolution.x/Screen.width*Screen.height/2;

		// The target cancels the balloon's height, adds half the screen and moves by up to
		// distanceFromCenter as the eased speed ratio runs from -1 to 1.
		float destY = -Service<Balloon>.Instance.rectTransform.anchoredPosition.y
			+ (halfScreenSize
			- distanceFromCenter*normalizedInterpolated);

		// The container moves a part of the way to its target each frame, so it lags behind fast
		// motion.
		anchoredPosition.y += (destY - anchoredPosition.y) * followSpeed * Time.deltaTime;
		
		rectTransform.anchoredPosition = anchoredPosition;
	}
}
