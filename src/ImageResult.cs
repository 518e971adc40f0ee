/*
 * Holds one service reply as a data contract: two integers, two strings and a byte array, each a
 * DataMember backed by a plain field. GetInfo fills only str0, with the query result as XML.
 */
using System.Runtime.Serialization;

[DataContract]
public class ImageResult
{
  
    int _num0;
    [DataMember]
    public int num0
    { 
        get { return _num0; }
        set { _num0 = value; }
    }
    int _num2;
    [DataMember]
    public int num2
    {
        get { return _num2; }
        set { _num2 = value; }
    }
    string _str0;
    [DataMember]
    public string str0
    {
        get { return _str0; }
        set { _str0 = value; }
    }
    string _str1;
    [DataMember]
    public string str1
    {
        get { return _str1; }
        set { _str1 = value; }
    }
    private byte[] _Image;
    [DataMember]
    public byte[] Image
    {
        get { return _Image; }
        set { _Image = value; }
    }

}
