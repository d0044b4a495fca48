/*
 * Lays one word per grid row into a GridRep board. For each row it draws a word from the chosen
 * question, maps each letter to its index in characters, and writes the word into adjacent cells
 * starting at a random column. Only the word at the last index of a question's stringArray can be
 * eaten, and wordToEat and charToEat record it. Cells of every other word get canBeEat set to
 * false.
 */
using System;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

[Serializable()]
public class Question
{
    public String[] stringArray;
}

public class PacmanWordArray : MonoBehaviour
{
    public Question[] question;

    
    /// <summary>
    /// This array is the alphabet: a letter's position here becomes the child index shown on a
    /// tile.
    /// </summary>
    public char[] characters = new char[0];

    [ReadOnly] public string wordToEat = "";
    [ReadOnly] public int charToEat;

    private GridRep board;


    public void PutWords(int questionIndex)
    {
        int j;


        Randomizer qRandomizer = new Randomizer(question[questionIndex].stringArray);

        board = gameObject.GetComponent<GridRep>();
        for (int row = 0; row < board.rows; row++)
        {
            j = 0;

            var randWordIndex = qRandomizer.getRandom();

            if (randWordIndex == question[questionIndex].stringArray.Length - 1)
            {
                wordToEat = question[questionIndex].stringArray[randWordIndex];
                charToEat = wordToEat.Length;
            }
            
            int[] word = ConvertWordToIntArray(question[questionIndex].stringArray[randWordIndex]);
            // Unity's integer Range excludes its maximum. With 10 columns and a 4-letter word, the
            // start is 1 to 5, so the word ends by column 8.
            int randomCol = UnityEngine.Random.Range(1, board.cols - word.Length);

            for (int col = randomCol; col < randomCol + word.Length; col++)
            {
                var tile =
                    board.grid[row].elements[col].GetComponent<ObjectSequence>();
                PacmanWordCell cell = tile.GetComponent<PacmanWordCell>();
                
                //boolean that says if cell can be eat or not
                if(randWordIndex != question[questionIndex].stringArray.Length - 1)
                    cell.canBeEat = false;
                
                cell.cellHaveChar = true;
                GameObject letter = tile.CurrentChild.transform.GetChild(0).gameObject;
                letter.SetActive(true);
                
                letter.GetComponent<ObjectSequence>().setCurrentChildIndex(word[j]);
                j++;
            }
        }
    }

    //this method convert en string to an int array
    private int[] ConvertWordToIntArray(string word)
    {
        char[] w = word.ToCharArray();

        int[] intW = new int[w.Length];
        for (int i = 0; i < w.Length; i++)
        {
            // IndexOf gives -1 for a letter that is not in characters.
            int index = Array.IndexOf(characters, w[i]);
            intW[i] = index;
        }

        return intW;
    }
}
