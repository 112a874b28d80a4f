/*
 * An empty view type whose behaviour comes entirely from its ProcessingView base.
 */
using UnityEngine;
using UnityEngine.UI;
using Coreui;

public class ExcavateProcessing : ProcessingView<ExcavateProcessing>
{


}
