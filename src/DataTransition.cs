/*
 * Carries an untyped list of parameters that starts empty.
 */
using System.Collections;

public class DataTransition
{
    public ArrayList param;

    public DataTransition()
    {
        param = new ArrayList();
    }
}
