namespace NetManager
{
    // Reply text of a request ("<root></root>" on a time-out)
    public delegate void RequestCallbackStringTable(string result);
}
