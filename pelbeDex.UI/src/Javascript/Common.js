// Helpers shared by the pelbeDex.UI client scripts.

function pelbeDex_GetElement(id)
{
    return document.getElementById(id);
}

// Returns the indexes of the selected options of a select element, in list order.
function pelbeDex_GetSelectedIndexes(list)
{
    var indexes = new Array();

    for (var i = 0; i < list.options.length; i++)
    {
        if (list.options[i].selected)
        {
            indexes.push(i);
        }
    }

    return indexes;
}

// Returns the option of a select element with the given value, or null.
function pelbeDex_FindOptionByValue(list, value)
{
    for (var i = 0; i < list.options.length; i++)
    {
        if (list.options[i].value == value)
        {
            return list.options[i];
        }
    }

    return null;
}

// Swaps the option at index with the one before it.
function pelbeDex_SwapWithPrevious(list, index)
{
    list.insertBefore(list.options[index], list.options[index - 1]);
}
