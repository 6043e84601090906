/*
 * One save entry: an index, a user name and a date, all given to the constructor.
 */
using System;

public class SaveItem
{
    public int indexName;
    public string userName;
    public DateTime date;

    public SaveItem(int indexName, string userName, DateTime date)
    {
        this.indexName = indexName;
        this.userName = userName;
        this.date = date;
    }
}
