/*
 * Time periods Future, Present and Past, with inspector labels.
 */
using UnityEngine;

public enum Period
{
    [InspectorName("未来")] Future,
    [InspectorName("現在")] Present,
    [InspectorName("過去")] Past,
}
