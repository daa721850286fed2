using System.Collections.Generic;

public interface IAkStateSetter
{
    void AddAkStatesToList(List<AK.Wwise.State> states);
}
