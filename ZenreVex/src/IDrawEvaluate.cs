namespace ZenreVex
{
	/// <summary>
	/// Finds the draws of one hand on the board it was built with.
	/// </summary>
	public interface IDrawEvaluate
	{
		DrawEvaluationResult Evaluate();
	}
}
