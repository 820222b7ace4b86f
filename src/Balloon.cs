/*
 * Controls the player balloon: it reads press and release to climb or sink, pushes the result into
 * its Rigidbody2D each physics step, adds score as it rises and handles hits with enemies and
 * coins. A small state machine (GoingUp, GoingDown, Dead, Reviving) picks which update runs in
 * FixedUpdate, and ChangeState runs exit hooks for the old state before enter hooks for the new
 * one. An enemy hit hands control to GameManager, which calls Die; a later Reviving state plays an
 * animation and then returns the game to Gameplay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Balloon : Service<Balloon>
{
	[SerializeField]
	protected Image balloonGraphic;
	
	[SerializeField]
	protected BalloonBodyPart[] bodyParts;
	
	[SerializeField]
	private float acceleration;
	
	[SerializeField]
	private float maxVelocity;
	
	/// <summary>
	/// Working acceleration and speed cap: the inspector values while alive, divided by
	/// deadSpeedMultiplier while dead, restored by Spawn and on leaving Reviving.
	/// </summary>
	private float currentAcceleration;
	
	private float currentMaxVelocity;
	
	private Vector2 speed;
	
	public RectTransform rectTransform { get; private set; }
	
	public float normalizedSpeed { get; private set; }
	
	public BalloonStates currentState { get; private set; }


	[SerializeField]
	protected AnimationCurve deadAnimationCurve;

	[SerializeField]
	protected AnimationCurve floatingAnimationCurve;

	[SerializeField]
	private float floatingDistance = 100f;

	[SerializeField]
	private float floatingTimeFactor = 1f;

	[SerializeField]
	protected float deadAnimationDistance;
	
	[SerializeField]
	protected float deadAnimationSpeed;
	
	[SerializeField]
	protected float reviveAnimationSpeed;
	
	[SerializeField]
	protected Image tempBallonGraphic;
	
	[SerializeField]
	protected float deadSpeedMultiplier;
	
	private float deadAnimationTimer;
	
	private float reviveAnimationTimer;

	private float floating;
	
	protected Rigidbody2D rigidbody2D;
	
	/// <summary>
	/// Highest height step already scored, so climbing back through the same height adds nothing.
	/// </summary>
	private int maxPosition;
	
	private EventTrigger inputEventTrigger;
	
	private EventTrigger.Entry pointerDown;
	
	private EventTrigger.Entry pointerUp;

	/// <summary>
	/// Where the head part sat when death ended; the revive lerp starts here.
	/// </summary>
	private Vector3 endDeadAnimationPosition;

	private Vector3 startPosition;
	
	private void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		inputEventTrigger = Service<Hub>.Instance.inputEventTrigger;
		
		pointerDown = new EventTrigger.Entry();
		pointerDown.eventID = EventTriggerType.PointerDown;
		pointerDown.callback = new EventTrigger.TriggerEvent();
		pointerDown.callback.AddListener(OnPointerDown);
		
		pointerUp = new EventTrigger.Entry();
		pointerUp.eventID = EventTriggerType.PointerUp;
		pointerUp.callback = new EventTrigger.TriggerEvent();
		pointerUp.callback.AddListener(OnPointerUp);
		
		rigidbody2D = GetComponent<Rigidbody2D>();

		speed = new Vector2();
		// Captured once so Spawn can put the balloon back at its scene position.
		startPosition = transform.localPosition;
	}
	
	private void FixedUpdate()
	{
		UpdateCurrentState();
	}
	
	private void OnTriggerEnter2D(Collider2D target)
	{
		// Only a live balloon reacts, so a dead or reviving balloon passes through enemies and
		// coins.
		if(currentState == BalloonStates.GoingUp || currentState == BalloonStates.GoingDown)
		{
			if(target.tag == "Enemy")
			{
				StartCoroutine(Service<GameManager>.Instance.TakePhoto());
				Service<GameManager>.Instance.SetLastChunk(target.transform.parent.gameObject);
				// The state change waits for the end of the frame; GameManager's Continue state
				// then calls Die.
				StartCoroutine(DeathDelayed());
			}
			else if(target.tag == "Coin")
			{
				Service<SoundManager>.Instance.PlayCoinSound();
				Service<CoinsManager>.Instance.AddCoins(1);
				// Hiding the coin stops it from being collected again.
				target.gameObject.SetActive(false);
			}
		}
	}
	
	private IEnumerator DeathDelayed()
	{
		yield return new WaitForEndOfFrame();
		Service<SoundManager>.Instance.PlayPopSound();
		Service<GameManager>.Instance.ChangeState(GameStates.Continue);
	}
	
	public void Spawn()
	{
		currentAcceleration = acceleration;
		currentMaxVelocity = maxVelocity;
		
		balloonGraphic.enabled = true;
		
		maxPosition = 0;
		transform.localPosition = startPosition;
		speed = new Vector2();
		
		for(int i = 0; i < bodyParts.Length; i++)
		{
			bodyParts[i].ResetPosition();
		}
		
		// Entering GoingDown also runs the exit hook of a Dead or Reviving state.
		ChangeState(BalloonStates.GoingDown);
	}
	
	public void Die()
	{
		ChangeState(BalloonStates.Dead);
		inputEventTrigger.triggers.Remove(pointerDown);
		inputEventTrigger.triggers.Remove(pointerUp);
	
		balloonGraphic.enabled = false;
		
		deadAnimationTimer = 0;
		reviveAnimationTimer = 0;
	}
	
	public void OnPointerDown(BaseEventData data)
	{
		if(currentState != BalloonStates.Dead && currentState != BalloonStates.Reviving)
		{
			ChangeState(BalloonStates.GoingUp);
		}
	}
	
	public void OnPointerUp(BaseEventData data)
	{
		if(currentState != BalloonStates.Dead && currentState != BalloonStates.Reviving)
		{
			ChangeState(BalloonStates.GoingDown);
		}
	}
	
	/// <summary>
	/// Repeating the current state does nothing, so no hook runs twice.
	/// </summary>
	public void ChangeState(BalloonStates newState)
	{
		if(currentState == newState)
		{
			return;
		}
		
		switch(currentState)
		{
		case BalloonStates.Dead:
			FromDead();
			break;
		case BalloonStates.Reviving:
			FromReviving();
			break;
		}
		
		currentState = newState;
		
		switch(currentState)
		{
		case BalloonStates.Dead:
			OnDead();
			break;
		case BalloonStates.GoingUp:
			OnGoingUp();
			break;
		case BalloonStates.GoingDown:
			OnGoingDown();
			break;
		}
	}
	
	/// <summary>
	/// Prepares the revive: the replacement graphic starts at zero scale, and the head part is
	/// turned 90 degrees about z.
	/// </summary>
	private void FromDead()
	{
		tempBallonGraphic.enabled = true;
		tempBallonGraphic.transform.localScale = Vector3.zero;
		bodyParts[0].transform.rotation = Quaternion.Euler(0, 0, 90);
		endDeadAnimationPosition = bodyParts[0].transform.localPosition;
	}
	
	private void FromReviving()
	{
		currentAcceleration = acceleration;
		currentMaxVelocity = maxVelocity;
	}
	
	/// <summary>
	/// Physics is switched off on the head part so UpdateDead can move it by hand; with a
	/// multiplier of 2, acceleration and speed cap are halved.
	/// </summary>
	private void OnDead()
	{
		bodyParts[0].TogglePhysics(false);
		
		currentAcceleration = acceleration / deadSpeedMultiplier;
		currentMaxVelocity = maxVelocity / deadSpeedMultiplier;
	}
	
	private void OnGoingUp()
	{
	}
	
	private void OnGoingDown()
	{
	}
	
	private void UpdateCurrentState()
	{
		switch(currentState)
		{
		case BalloonStates.GoingUp:
			UpdateGoingUp();
			break;
		case BalloonStates.GoingDown:
			UpdateGoingDown();
			break;
			
		case BalloonStates.Dead:
			UpdateDead();
			break;
			
		case BalloonStates.Reviving:
			UpdateReviving();
			break;
		}
	}
	
	private void UpdateGoingUp()
	{
		// Speed rises by acceleration times the step and is clamped to plus or minus the cap, so
		// normalizedSpeed here stays between -1 and 1.
		speed.y = Mathf.Clamp(speed.y + currentAcceleration * Time.fixedDeltaTime, -currentMaxVelocity, currentMaxVelocity);

		updateBalloonShake();
		
		rigidbody2D.velocity = speed;
		
		normalizedSpeed = speed.y / currentMaxVelocity;
		
		// The cast applies to y before the integer division: y of 350.7 gives 350 / 100 = 3; if
		// maxPosition was 2, one point is added.
		int score = (int)transform.localPosition.y / 100;
		if(score > maxPosition)
		{
			Service<ScoreManager>.Instance.AddScore(score - maxPosition);
			maxPosition = score;
		}
	}
	
	private void UpdateGoingDown()
	{
		// Above zero the balloon falls with clamped acceleration; at or below zero a damped pull
		// drives it back toward zero.
		if (transform.localPosition.y > 0)
		{
			speed.y = Mathf.Clamp(speed.y - currentAcceleration * Time.fixedDeltaTime, -currentMaxVelocity, currentMaxVelocity);
		}
		else
		{
			// Both terms scale with the step: speed -5, y -20 and a step of 0.02 give -5 + 1 + 4 =
			// 0.
			speed.y = speed.y - speed.y*Time.deltaTime*10 - transform.localPosition.y*Time.deltaTime*10;
		}

		updateBalloonShake();

		rigidbody2D.velocity = speed;
		
		normalizedSpeed = speed.y / currentMaxVelocity;
	}

	/// <summary>
	/// Sway advances with vertical speed, so it stops when the balloon stops; x is pulled toward
	/// the curve value times floatingDistance with the same damping as the fall.
	/// </summary>
	private void updateBalloonShake()
	{
		floating += Mathf.Abs (speed.y) * floatingTimeFactor;
		float shake = floatingAnimationCurve.Evaluate (floating) * floatingDistance;
		speed.x = speed.x - speed.x * Time.deltaTime * 10 - (transform.localPosition.x -shake) * Time.deltaTime * 10;
	}
	
	private void UpdateDead()
	{
		UpdateGoingDown();

		// The head part rises by the curve value times the distance on every step; after the timer
		// caps at 1 it keeps moving by the curve's value at 1.
		float animationEvaluation = deadAnimationCurve.Evaluate(deadAnimationTimer);
		animationEvaluation *= deadAnimationDistance;
		
		bodyParts[0].transform.localPosition += new Vector3(0,animationEvaluation,0);
		
		deadAnimationTimer += Time.deltaTime * deadAnimationSpeed;
		if(deadAnimationTimer > 1)
		{
			deadAnimationTimer = 1;
		}
	}
	
	private void UpdateReviving()
	{
		UpdateGoingDown();
		
		tempBallonGraphic.transform.localScale = Vector3.one * reviveAnimationTimer;
		
		// Target is the balloon position plus the hinge's connected anchor, so bodyParts[0] must
		// carry a HingeJoint2D here.
		Vector3 finalPosition = transform.localPosition;
		finalPosition.x += bodyParts[0].hingeJoint2D.connectedAnchor.x;
		finalPosition.y += bodyParts[0].hingeJoint2D.connectedAnchor.y;
		
		Vector3 currentLerpPosition = Vector3.Lerp(endDeadAnimationPosition, finalPosition, reviveAnimationTimer);
		
		bodyParts[0].transform.localPosition = currentLerpPosition;
		
		// Once past 1, the graphics swap and physics returns; the game state goes back to Gameplay
		// before the balloon enters GoingDown, which restores full speed through FromReviving.
		reviveAnimationTimer += Time.deltaTime * reviveAnimationSpeed;
		if(reviveAnimationTimer > 1)
		{
			tempBallonGraphic.enabled = false;
			balloonGraphic.enabled = true;
			bodyParts[0].TogglePhysics(true);
			reviveAnimationTimer = 1;
			Service<GameManager>.Instance.ChangeState(GameStates.Gameplay);
			ChangeState(BalloonStates.GoingDown);
		}
	}
}
