/*
 * Shows a number in world space by spawning one prefab per digit in a row to the right of an
 * anchor, spaced 0.84 units apart. Each spawned object is tracked, so the next call destroys the
 * old digits before drawing new ones. parseInt and parseText lay digits out from the anchor.
 * parseCenteredText also parents them to the anchor and shifts the anchor so the row is centered
 * on its earlier position. Characters other than 0 to 9 spawn nothing but still take up a slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImageNumber : MonoBehaviour
{
    /// <summary>
    /// One prefab per digit, 0 through 9 in field order; night is the prefab used for 9.
    /// </summary>
    public GameObject zero;
    public GameObject one;
    public GameObject two;
    public GameObject three;
    public GameObject four;
    public GameObject five;
    public GameObject six;
    public GameObject seven;
    public GameObject eight;
    public GameObject night;

    /// <summary>
    /// Left end of the row; parseCenteredText moves this transform itself.
    /// </summary>
    public Transform scoreAnchorPost;
    /// <summary>
    /// Horizontal distance in world units between neighbouring digits.
    /// </summary>
    float width = 0.84f;

    /// <summary>
    /// Every spawned digit, kept so clearOldNumber can destroy them all.
    /// </summary>
    private List<Object> numbers = new List<Object>();

    // Use this for initialization
    void Start()
    {
        // Shows 0 when the object starts.
        parseInt(0);
    }

    public void parseText(string text)
    {
        clearOldNumber();
        for (int i = 0; i < text.Length; i++)
        {
            // Position comes from the character index, so in '1-2' the '2' sits two slots, or 1.68
            // units, from the anchor.
            float pos = scoreAnchorPost.position.x + i * width;
            switch (text[i])
            {
                case '0':
                    numbers.Add(Instantiate(zero, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity));
                    break;
                case '1':
                    numbers.Add(Instantiate(one, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity));
                    break;
                case '2':
                    numbers.Add(Instantiate(two, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity));
                    break;
                case '3':
                    numbers.Add(Instantiate(three, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity));
                    break;
                case '4':
                    numbers.Add(Instantiate(four, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity));
                    break;
                case '5':
                    numbers.Add(Instantiate(five, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity));
                    break;
                case '6':
                    numbers.Add(Instantiate(six, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity));
                    break;
                case '7':
                    numbers.Add(Instantiate(seven, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity));
                    break;
                case '8':
                    numbers.Add(Instantiate(eight, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity));
                    break;
                case '9':
                    numbers.Add(Instantiate(night, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity));
                    break;
            }
        }
    }


    /// <summary>
    /// Leftward shift applied to the anchor by the last centered layout. It starts at 0 and is
    /// undone at the start of the next call.
    /// </summary>
    private float centerOffset;

    public void parseCenteredText(string text)
    {
        clearOldNumber();
        // Moves the anchor back to where it was before the last centering, so repeated calls do
        // not drift.
        scoreAnchorPost.position += new Vector3(centerOffset, 0, 0);
        float x = 0;
        for (int i = 0; i < text.Length; i++)
        {
            // x ends as the full row width, counting every character.
            x += width;
            float pos = scoreAnchorPost.position.x + i * width;
            switch (text[i])
            {
                case '0':
                    GameObject num0 = (GameObject)Instantiate(zero, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity);
                    // Parenting lets the later anchor shift move these digits too.
                    num0.transform.parent = scoreAnchorPost;
                    numbers.Add(num0);
                    break;
                case '1':
                    GameObject num1 = (GameObject) Instantiate(one, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity);
                    num1.transform.parent = scoreAnchorPost;
                    numbers.Add(num1);
                    break;
                case '2':
                    GameObject num2 = (GameObject)Instantiate(two, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity);
                    num2.transform.parent = scoreAnchorPost;
                    numbers.Add(num2);
                    break;
                case '3':
                    GameObject num3 = (GameObject)Instantiate(three, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity);
                    num3.transform.parent = scoreAnchorPost;
                    numbers.Add(num3);
                    break;
                case '4':
                    GameObject num4 = (GameObject)Instantiate(four, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity);
                    num4.transform.parent = scoreAnchorPost;
                    numbers.Add(num4);
                    break;
                case '5':
                    GameObject num5 = (GameObject)Instantiate(five, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity);
                    num5.transform.parent = scoreAnchorPost;
                    numbers.Add(num5);
                    break;
                case '6':
                    GameObject num6 = (GameObject)Instantiate(six, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity);
                    num6.transform.parent = scoreAnchorPost;
                    numbers.Add(num6);
                    break;
                case '7':
                    GameObject num7 = (GameObject)Instantiate(seven, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity);
                    num7.transform.parent = scoreAnchorPost;
                    numbers.Add(num7);
                    break;
                case '8':
                    GameObject num8 = (GameObject)Instantiate(eight, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity);
                    num8.transform.parent = scoreAnchorPost;
                    numbers.Add(num8);
                    break;
                case '9':
                    GameObject num9 = (GameObject)Instantiate(night, new Vector3(pos, scoreAnchorPost.position.y, scoreAnchorPost.position.z), Quaternion.identity);
                    num9.transform.parent = scoreAnchorPost;
                    numbers.Add(num9);
                    break;
            }
        }
        // Half the row width minus half a digit, so the middle of the row lands on the restored
        // anchor. Example: two digits give x 1.68 and an offset of 0.42, placing them at -0.42 and
        // +0.42 around it; three digits give 0.84 and put the middle digit on it.
        centerOffset = (x / 2) - width / 2;
        scoreAnchorPost.position -= new Vector3(centerOffset, 0, 0);
    }

    void clearOldNumber()
    {
		foreach (GameObject go in numbers)
		{
			// Each tracked object is read back as a GameObject. Destroy takes effect at the end of
			// the frame, so old digits can remain for the rest of this frame.
			Destroy(go);
		}
		numbers.Clear();
    }

    public void parseInt(int intValue)
    {
        // A negative value keeps its minus sign, which draws no digit but leaves an empty slot.
        string text = intValue.ToString();
        parseText(text);
    }
}
