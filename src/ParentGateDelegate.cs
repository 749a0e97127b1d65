/// <summary>
/// Implemented by what a ParentGate guards; called only after an adult answered the gate.
/// </summary>
public interface ParentGateDelegate {
	void PerformParentGateAction();
}
