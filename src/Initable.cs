/// <summary>
/// Contract for objects that are set up by an explicit Init call.
/// </summary>
public interface Initable {
	void Init();
}
