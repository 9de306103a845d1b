/*
 * Spawns a star from a prefab under this transform at a random spot and spins it 2 or 3 times over
 * 3 seconds. It fades in over the first half second and out over the last second, then is
 * destroyed. Spawning is triggered by the L key.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class UIStarGlitter : MonoBehaviour {

	public GameObject starPrefab;

	void Start () {
		
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.L)) {
			StartCoroutine(SpawnStar());
		}
	}

	private IEnumerator SpawnStar() {
		GameObject star = Instantiate(starPrefab);
		RectTransform starRectTfm = star.GetComponent<RectTransform>();
		Image starImage = star.GetComponent<Image>();

		starRectTfm.SetParent(transform);

		starRectTfm.anchoredPosition = GetRandomPositionWithinSpawnRect();

		Sequence starSequence = DOTween.Sequence();
		// The integer Range excludes the upper bound, so spins is 2 or 3.
		int spins = UnityEngine.Random.Range(2, 4);

		starSequence.Append(starRectTfm.DOLocalRotate(Vector3.forward * 360f * spins, 3f, RotateMode.FastBeyond360).SetEase(Ease.OutQuad));
		starSequence.Insert(0f, starImage.DOFade(0f, 0.5f).From());
		starSequence.Insert(2f, starImage.DOFade(0f, 1f));

		yield return new WaitForSeconds(3f);

		Destroy(star);
	}

	private Vector3 GetRandomPositionWithinSpawnRect() {
		// Gives an anchored position from 0 to 200 units on each axis, relative to the star's
		// anchors.
		float x = UnityEngine.Random.Range(0f, 200f);
		float y = UnityEngine.Random.Range(0f, 200f);

		return new Vector3(x, y, 0f);
	}
}
