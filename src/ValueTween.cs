/*
 * Computes eased values between fromValue and toValue over a fixed number of steps. Any step can
 * be read through getValue, or steps can be read in order through getNextValue, which keeps its
 * own counter. Each instance takes an id from a static counter shared by all instances. The last
 * computed value is kept in savedValueByStep, which getNextValue returns.
 */
using UnityEngine;

public class ValueTween
{
	static protected int mUniqueIdSeq;


	////////////////////////////////////////
	// instance member
	public float fromValue;
	public float toValue = 1.0f;
	public int autoIncStep = 0;
	public float savedValueByStep;

	// setting values
	protected int   id;
	protected int	maxStep = 10;
	protected VTTweenType	twType = VTTweenType.OutCirc;
	

	////////////////////////////////////////
	public ValueTween()
	{
		id = mUniqueIdSeq++;
	}

	public ValueTween(float			vFrom_,
					  float			vTo_,
					  int			maxStep_,
					  VTTweenType	tweenType_)
	{
		id = mUniqueIdSeq++;
		setParam(vFrom_,
				 vTo_,
				 maxStep_,
				 tweenType_);
	}

	public int Id
	{
		get { return id; }
	}

	public VTTweenType TweenType
	{
		get { return twType; }
	}

	public float ValueLength
	{
		get { return this.toValue - this.fromValue; }
	}

	public int MaxStep
	{
		get { return maxStep; }
	}


	public static ValueTween createTween(float		vFrom_,
										 float		vTo_,
										 int		maxStep_,
										 VTTweenType	tweenType_)
	{
		return new ValueTween(vFrom_, vTo_, maxStep_, tweenType_);
	}


	public void setParam(float		vFrom_,
						 float		vTo_,
						 int		maxStep_,
						 VTTweenType	tweenType_)
	{
		// Rewinds the step counter, so new parameters start again from step 0.
		reset();
		
		fromValue	= vFrom_;
		toValue		= vTo_;
		maxStep		= maxStep_;
		twType		= tweenType_;
	}
	
	
	
	public void reset()
	{
		autoIncStep = 0;
	}
	
	
	// get calculated method
	public float getValue(int step_)
	{
		{
			// 1. calculate value
			float calcValue = 0;
			switch(twType) {
			case VTTweenType.Linear:
				{
					// Ratios divide by maxStep - 1, so step 0 gives fromValue and step maxStep - 1
					// gives toValue; maxStep needs to be at least 2. Example: 0 to 10 over 10
					// steps, step 3 gives 3.33.
					float valueRatio = (float)step_ / (float)(maxStep - 1);	// 0.0f ~ 1.0f
					calcValue = fromValue + ValueLength * valueRatio;
				} break;

			case VTTweenType.OutCirc:
				{
					// y runs from -1 to 0, so sqrt(1 - y*y) rises fast at first, then flattens and
					// ends at 1.
					float y = (float)step_ / (float)(maxStep - 1) - 1.0f;
					calcValue = fromValue + ValueLength * Mathf.Sqrt(1.0f - (y * y));
				} break;

			case VTTweenType.InCirc:
				{
					float st = (float)step_ / (float)(maxStep - 1);	// 0.0f ~ 1.0f
					calcValue = fromValue + ValueLength * (1.0f - Mathf.Sqrt(1.0f - (st * st)));
				} break;

			case VTTweenType.InCubic:
				{
					float valueRatio = (float)step_ / (float)(maxStep - 1);	// 0.0f ~ 1.0f
					calcValue = fromValue + ValueLength * Mathf.Pow(valueRatio, 3.0f);
				} break;
				
			case VTTweenType.SimpleQuad:
				{
					float x = (float)step_ / (float)(maxStep - 1);
					calcValue = fromValue + ValueLength * x * x;
				} break;

			} // end switch

			// A tween type without a case above stores 0 here.
			savedValueByStep = calcValue;
		}
		
		
		return savedValueByStep;
	}

	public float getNextValue()
	{
		// Past the last step the counter stops, and the last value is returned again.
		if(autoIncStep < maxStep) {
			getValue(autoIncStep++);
		}

		return savedValueByStep;
	}
}
