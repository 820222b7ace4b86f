/*
 * Moves a UI obstacle around its starting anchored position along randomly chosen horizontal and
 * vertical animation curves. It turns the obstacle to face its direction of travel and can play a
 * sound once per timer cycle. Awake records the starting position, and each enable resets the
 * timers and picks new curves. distancesMultiplier scales both travel distances.
 */
using UnityEngine;

public class ObstacleMovement : MonoBehaviour
{
    [SerializeField] private bool disableRotation;
    [SerializeField] private bool alwaysFacingUp;

    [SerializeField] private AnimationCurve[] verticalCurves;
    [SerializeField] private AnimationCurve[] horizontalCurves;

    [SerializeField] private float speed;

    [SerializeField] private float horizontalDistance;
    [SerializeField] private float verticalDistance;

    [SerializeField] private float startHorizontalTimer;
    [SerializeField] private float startVerticalTimer;

    /// <summary>
    /// The point within each whole unit of the horizontal timer, from 0 to 1, at which the sound
    /// fires.
    /// </summary>
    [SerializeField][Range(0, 1)] private float audioCurveTimer;

    
    private AudioSource audioSource;
    private bool playedAudio; //Para no hacer play a cada frame luego de que cruzo el audioCurveTimer del cycle del curve.

    private float horizontalTimer;
    private float verticalTimer;

    private int selectedVertical;
    private int selectedHorizontal;

    private RectTransform rectTransform;

    private Vector2 startingAnchoredPosition;


    /// <summary>
    /// Multiplies both horizontalDistance and verticalDistance; a value of 1 leaves them as
    /// configured.
    /// </summary>
    [HideInInspector]public float distancesMultiplier = 1;


    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        rectTransform = GetComponent<RectTransform>();
        startingAnchoredPosition = rectTransform.anchoredPosition;
    }

    private void OnEnable()
    {
        ResetPosition();

        // Integer Random.Range excludes its upper bound, so every curve in each array can be
        // chosen.
        selectedVertical = Random.Range(0, verticalCurves.Length);
        selectedHorizontal = Random.Range(0, horizontalCurves.Length);
    }

    private void Update()
    {
        // Both timers advance at the same rate. They differ only by their start values, which
        // shift the phase of one curve against the other.
        horizontalTimer += Time.deltaTime * speed;
        verticalTimer += Time.deltaTime * speed;

        float horizontalDistanceCurve = horizontalCurves[selectedHorizontal].Evaluate(horizontalTimer);
        float verticalDistanceCurve = verticalCurves[selectedVertical].Evaluate(verticalTimer);

        Vector2 newPosition = rectTransform.anchoredPosition;

        // With a zero distance the axis keeps its current value, so an obstacle can move along one
        // axis only.
        if (horizontalDistance != 0)
            newPosition.x = startingAnchoredPosition.x + horizontalDistanceCurve * (horizontalDistance * distancesMultiplier);

        if(verticalDistance != 0)
            newPosition.y = startingAnchoredPosition.y + verticalDistanceCurve * (verticalDistance * distancesMultiplier);

        rectTransform.anchoredPosition = newPosition;

        // Keeps only the fractional part of the horizontal timer; for example, 3.7 gives 0.7.
        float timerFraction = horizontalTimer;
        timerFraction -= (int)horizontalTimer;

        if (audioSource != null)
        {
            // playedAudio clears only when the fraction wraps back below the threshold, which
            // allows the sound to play again in the next cycle. With audioCurveTimer at 0, the
            // fraction is never below it, so the sound plays just once.
            if (timerFraction >= audioCurveTimer)
            {
                if (!playedAudio)
                {
                    audioSource.Play();
                    playedAudio = true;
                }
            }
            else
            {
                playedAudio = false;
            }
        }

        if (!disableRotation)
        {
            // Predicts the next frame's position from the current deltaTime. The angle from this
            // frame's position to the predicted one gives the heading.
            float nextHorizontalTimer = (horizontalTimer + Time.deltaTime * speed);
            float nextVerticalTimer = (verticalTimer + Time.deltaTime * speed);

            horizontalDistanceCurve = horizontalCurves[selectedHorizontal].Evaluate(nextHorizontalTimer);
            verticalDistanceCurve = verticalCurves[selectedVertical].Evaluate(nextVerticalTimer);

            Vector2 nextPosition = Vector2.zero;

            nextPosition.x = startingAnchoredPosition.x + horizontalDistanceCurve * (horizontalDistance * distancesMultiplier);
            nextPosition.y = startingAnchoredPosition.y + verticalDistanceCurve * (verticalDistance * distancesMultiplier);

            Vector2 diff = nextPosition - newPosition;
            float direction = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

            // Rotates about Z so the object's local +X axis points along the motion.
            transform.rotation = Quaternion.AngleAxis(direction, Vector3.forward);

            // A heading between 90 and 270 degrees would show the object upside down, so
            // localScale.y eases toward -1 to flip it, and otherwise toward 1. The factor
            // Time.deltaTime * 20 spreads the flip over a few frames. x and z scale are reset to 1
            // here.
            if (alwaysFacingUp)

                if (transform.eulerAngles.z >= 90 && transform.eulerAngles.z <= 270)
                {
                    float yValue = Mathf.Lerp(transform.localScale.y, -1, Time.deltaTime * 20);
                    transform.localScale = new Vector3(1, yValue, 1);
                }
                else
                {
                    float yValue = Mathf.Lerp(transform.localScale.y, 1, Time.deltaTime * 20);
                    transform.localScale = new Vector3(1, yValue, 1);
                }
        }

    }


    /// <summary>
    /// Moves the obstacle back to its start and restores the configured timer offsets; OnEnable
    /// calls this.
    /// </summary>
    public void ResetPosition()
    {
        rectTransform.anchoredPosition = startingAnchoredPosition;

        horizontalTimer = startHorizontalTimer;
        verticalTimer = startVerticalTimer;
    }

}
