using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gate in front of what only parents should open. Open shows a multiplication a young child
/// cannot answer in the child Text "Question" and three choices in the Texts under "Answer0",
/// "Answer1" and "Answer2" (their buttons call Answer(0..2)). The right choice closes the gate
/// and calls PerformParentGateAction on the ParentGateDelegate of delegateObject; a wrong one only
/// closes it.
/// </summary>
public class ParentGate : MonoBehaviour {

	public GameObject delegateObject;

	/// <summary>
	/// The right result of the question shown.
	/// </summary>
	public int answer { get; private set; }

	private int[] choices = new int[3];

	public void Open(){
		gameObject.SetActive(true);
		int a = Random.Range(6, 10);
		int b = Random.Range(6, 10);
		answer = a * b;
		int right = Random.Range(0, 3);
		for (int i = 0; i < choices.Length; i++) {
			// The wrong choices are the neighbouring products, so they look as likely.
			choices[i] = answer + (i - right) * a;
			transform.Find("Answer" + i).GetComponentInChildren<Text>().text = choices[i].ToString();
		}
		transform.Find("Question").GetComponent<Text>().text = a + " × " + b + " = ?";
	}

	public void Answer(int index){
		// A gate that is not open (no question) has no right answer.
		bool right = answer != 0 && choices[index] == answer;
		Close();
		if (right)
			delegateObject.GetComponent<ParentGateDelegate>().PerformParentGateAction();
	}

	public void Close(){
		answer = 0;
		gameObject.SetActive(false);
	}
}
