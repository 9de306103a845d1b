/// <summary>
/// None plus one part for each area; parts are won in this order. Scene objects are named after
/// the values.
/// </summary>
public enum BikePartType {
	None,
	FrontWheel,
	RearWheel,
	Frame,
	Handlebar,
	Saddle,
	Pedals
}
