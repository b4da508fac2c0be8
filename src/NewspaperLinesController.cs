/*
 * Builds 75 newspaper lines as children on first use and, on every call, splits them into
 * paragraphs of random length whose last line is short.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewspaperLinesController : MonoBehaviour
{
    private NewspaperLine[] newspaperLines;
    [SerializeField] private GameObject newspaperLinePrefab;

    private int amountOfLines = 75;
    private int linesInParagraphCounter;
    private int minLinesInParagraph = 3;
    private int maxLinesInParagraph = 20;
    private int nextParagraphEnd;

    public void RandomizeLineLengths()
    {
        // Lines are created only once and reused on later calls.
        if(newspaperLines == null)
        {
            newspaperLines = new NewspaperLine[amountOfLines];

            for (int i = 0; i < newspaperLines.Length; i++)
            {
                newspaperLines[i] = Instantiate(newspaperLinePrefab, Vector3.zero, Quaternion.identity).GetComponent<NewspaperLine>();
                newspaperLines[i].Initialize(transform);
            }
        }

        linesInParagraphCounter = 0;
        nextParagraphEnd = Random.Range(minLinesInParagraph, maxLinesInParagraph);
        for (int i = 0; i < newspaperLines.Length; i++)
        {
            linesInParagraphCounter++;
            if(linesInParagraphCounter < nextParagraphEnd)
            {
                newspaperLines[i].RandomizeLineLength(false);
            }
            else
            {
                newspaperLines[i].RandomizeLineLength(true);
                linesInParagraphCounter = 0;
                nextParagraphEnd = Random.Range(minLinesInParagraph, maxLinesInParagraph);
            }
        }
    }
}
