// Stand-in for the PlayFab SDK: the server API's requests and results that the game uses.
using System.Collections.Generic;

namespace PlayFab.ServerModels
{
    public class GetTitleDataRequest { }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }
}
