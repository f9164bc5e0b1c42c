/// <summary>
/// Delegate types shared by several scripts.
/// </summary>
public class Delegates
{
	// Called by AI_GameElement.CallBeforeDestroy, before the object is pooled or destroyed
	public delegate void DelegateTriggerOnObjectDestroy();
	// Called by LANROREX_Benchmark once the benchmark is over
	public delegate void FunctionCallBackBenchmark(bool _bBenchmarkEnded);
}
