using System.Collections.Generic;

/// <summary>
/// Draws the numbers firstNumber .. firstNumber+count-1 in random order, each once.
/// </summary>
public class RandomPool {
	private List<int> numbersLeft;

	public RandomPool(int count, int firstNumber) {
		numbersLeft = new List<int>();
		for(int i = 0; i < count; i++) {
			numbersLeft.Add(firstNumber + i);
		}
	}

	public int GetRandomNumber() {
		int index = UnityEngine.Random.Range(0, numbersLeft.Count);
		int number = numbersLeft[index];
		numbersLeft.RemoveAt(index);
		return number;
	}

	public bool IsEmpty() {
		return numbersLeft.Count == 0;
	}
}
