/// <summary>
/// Contract for objects that can check their own setup on request.
/// </summary>
public interface SanityCheck {
	void PerformSanityCheck();
}
