/// <summary>
/// Holds one unlocked bike part: its type stored as an int and compared by IsType, plus whether it
/// is attached.
/// </summary>
public class BikePartProgressData 
{
    public int bikePartType;
    public bool isAttachedToBike;

    public BikePartProgressData() { }

	public BikePartProgressData(BikePartType partType)
	{
        bikePartType = (int)partType;
        isAttachedToBike = false;
	}

	public bool IsType(BikePartType partType)
	{
        return (bikePartType == (int)partType);
	}
}
