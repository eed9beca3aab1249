/*
 * On Start, reads a comma-separated text asset and adds one FakePerson per line to listSO.
 */
using UnityEngine;

public class FakePeopleImporter : MonoBehaviour
{
    public FakePeopleSO listSO;
    public TextAsset assetFromRes;

    void Start()
    {
        // Every line, including an empty one after a final newline, must have at least six
        // comma-separated fields, or the row indexing below throws. The username repeats the first
        // field.
        string[] data = assetFromRes.text.Split(new char[] { '\n' });

        for (int i = 0; i < data.Length; i++)
        {
            string[] row = data[i].Split(new char[] { ',' });

            FakePerson tempPerson = new FakePerson();

            tempPerson.name = row[0];
            tempPerson.lastName = row[1];
            tempPerson.userName = row[0];
            tempPerson.gender = row[2];
            tempPerson.countryName = row[3];
            tempPerson.countryCode = row[4];
            tempPerson.avatarLocation = row[5];

            listSO.AddPerson(tempPerson);

        }


    }

    public void ConvertToJson()
    {

    }
}
