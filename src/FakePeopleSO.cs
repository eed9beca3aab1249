/*
 * Stores FakePerson entries; importers append to the list and callers pick one at random.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "fakePeople", menuName = "CardTemplate/FakePeople", order = 12)]
public class FakePeopleSO : ScriptableObject
{
    public List<FakePerson> listOfPeople;

    public void AddPerson(FakePerson person)
    {
        listOfPeople.Add(person);
    }

    public FakePerson GetRandomPerson()
    {
        // The int overload excludes Count, so the index stays in range; an empty list makes the
        // indexer throw.
        int rand = Random.Range(0, listOfPeople.Count);

        return listOfPeople[rand];
    }
}
