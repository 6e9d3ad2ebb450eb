/*
 * Counts an integer from a start value to an end value over a set time with a quadratic ease-out.
 * It reports each new whole number to Receiver by SendMessage, then sends a finish message once
 * the time is up. Nothing runs until StartCountingFromToIn sets the values and turns running on.
 */
using UnityEngine;

public class AnimatedCounterScript : MonoBehaviour {
	
	private int StartValue;
	private int ChangeInValue;
	private int EndValue = 100;
	private float Duration = 3f;
	
	private float elapsedTime;
	private int currentValue;
	
	public bool running;
	public MonoBehaviour Receiver;


	public void StartCountingFromToIn (int start, int end, float time)
	{
		StartValue = start;
		EndValue = end;
		ChangeInValue = end - start;
		Duration = time;
		
		running = true;
	}
	
	private float easeOutCirc(float t, float b, float c, float d) 
	{
		t /= d;
		t--;
		return c * Mathf.Sqrt(1 - t*t) + b;
	}
	
	private float easeOutQuad(float t, float b, float c, float d)
	{
		t /= d;
		// With t scaled to 0..1, -c*t*(t-2) gives b at t=0 and b+c at t=1, and climbs fastest at
		// the start; at t=0.5 it gives b+0.75c.
		return -c * t*(t-2) + b;
	}
	
	void Update()
	{
		if(running)
		{
			elapsedTime += Time.deltaTime;
			
			var newValue = easeOutQuad(elapsedTime, StartValue, ChangeInValue, Duration);
			// The cast truncates toward zero, so a change is reported only when the value crosses
			// a whole number.
			var roundValue = (int)newValue;
			
			if(elapsedTime < Duration)
			{
				if(roundValue != currentValue)
				{
					currentValue = roundValue;
					Receiver.SendMessage("AnimatedCounterScriptCurrentString", currentValue);
				}
				
			} else 
			{
				running = false;
				if(roundValue != currentValue)
				{
					currentValue = roundValue;
					Receiver.SendMessage("AnimatedCounterScriptCurrentString", currentValue);
				}
				
				// Past the duration, t is above 1 and the curve falls again, so the last counted
				// value can sit just below the end (t=1.1 gives 0.99c); the finish message
				// therefore carries EndValue itself.
				Receiver.SendMessage("AnimatedCounterScriptDidFinish", EndValue);
			}
		}
	}
	
}
