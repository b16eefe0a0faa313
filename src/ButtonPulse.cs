/*
 * Pulses a UI element's scale between 1 and 1.15 every frame, growing more slowly than it shrinks.
 */
using UnityEngine;

public class ButtonPulse : MonoBehaviour
{
    private RectTransform transform;

    // Use this for initialization
    void Start ()
    {
        transform = gameObject.GetComponent<RectTransform>();
	}

    private bool _scaleUp = true;
    private float _scale = 1;
    private float _maxScale = 1.15f;

    // Update is called once per frame
    void Update ()
    {
        if (_scaleUp)
        {
            // Grows 0.4 per second, so 1 to 1.15 takes about 0.375 seconds.
            _scale += Time.deltaTime / 2.5f;
        }
	    if (!_scaleUp)
	    {
	        _scale -= Time.deltaTime / 1.5f;
        }

	    // Clamping before reversing keeps one frame's overshoot out of the applied scale.
	    if (_scale >= _maxScale)
	    {
	        _scale = _maxScale;
	        _scaleUp = false;
        }

	    if (_scale <= 1)
	    {
	        _scale = 1;
	        _scaleUp = true;
	    } 

        transform.localScale = new Vector3(_scale, _scale,1);
	}
}
