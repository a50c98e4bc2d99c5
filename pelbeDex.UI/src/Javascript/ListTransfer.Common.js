// Client side of the ListTransfer control: moves the selected items of a list box up, down, to
// another list box, or deletes them, and keeps the hidden fields that post the lists back.

var pelbeDex_ListTransfer_Items = new Array();

function ListTransfer_Item(clientId, hiddenFromId, hiddenToId, fromListId, toListId, transferType, makeCopy)
{
    this.ClientId = clientId;
    this.HiddenFromId = hiddenFromId;
    this.HiddenToId = hiddenToId;
    this.FromListId = fromListId;
    this.ToListId = toListId;
    this.TransferType = transferType;
    this.MakeCopy = makeCopy;
}

ListTransfer_Item.prototype.Move = function ()
{
    var fromList = pelbeDex_GetElement(this.FromListId);
    var selected = pelbeDex_GetSelectedIndexes(fromList);
    var i;

    switch (this.TransferType)
    {
        case 1:
            for (i = 0; i < selected.length && selected[i] > 0; i++)
            {
                pelbeDex_SwapWithPrevious(fromList, selected[i]);
            }
            break;
        case 2:
            for (i = selected.length - 1; i >= 0 && selected[i] < fromList.options.length - 1; i--)
            {
                pelbeDex_SwapWithPrevious(fromList, selected[i] + 1);
            }
            break;
        case 3:
            for (i = selected.length - 1; i >= 0; i--)
            {
                fromList.remove(selected[i]);
            }
            break;
        case 4:
            var toList = pelbeDex_GetElement(this.ToListId);
            var options = new Array();

            for (i = 0; i < selected.length; i++)
            {
                options.push(fromList.options[selected[i]]);
            }

            toList.selectedIndex = -1;

            for (i = 0; i < options.length; i++)
            {
                if (!this.MakeCopy)
                {
                    fromList.removeChild(options[i]);
                }

                if (pelbeDex_FindOptionByValue(toList, options[i].value) == null)
                {
                    toList.appendChild(new Option(options[i].text, options[i].value, false, true));
                }
            }
            break;
    }

    this.Save();
};

// Writes both lists into their hidden fields as PrepareHiddenList does on the server.
ListTransfer_Item.prototype.Save = function ()
{
    ListTransfer_SaveList(this.FromListId, this.HiddenFromId);
    ListTransfer_SaveList(this.ToListId, this.HiddenToId);
};

function ListTransfer_SaveList(listId, hiddenId)
{
    var list = pelbeDex_GetElement(listId);
    var hidden = pelbeDex_GetElement(hiddenId);

    if (list == null || hidden == null)
    {
        return;
    }

    var items = new Array();

    for (var i = 0; i < list.options.length; i++)
    {
        var option = list.options[i];
        items.push(option.text + "|02" + option.value + "|02" + (option.selected ? "True" : "False"));
    }

    hidden.value = items.join("|01");
}

function ListTransfer_Find(clientId)
{
    for (var i = 0; i < pelbeDex_ListTransfer_Items.length; i++)
    {
        if (pelbeDex_ListTransfer_Items[i].ClientId == clientId)
        {
            return pelbeDex_ListTransfer_Items[i];
        }
    }

    return null;
}

function ListTransfer_Initialize()
{
    for (var i = 0; i < pelbeDex_ListTransfer_Items.length; i++)
    {
        pelbeDex_ListTransfer_Items[i].Save();
    }
}

// Used with a ScriptManager: each ListTransfer's item comes as the listTransfer expando of its
// element, whose IDs are listed in pelbeDex_UI_ListTransfers.
function ListTransfer_InitializeCompatibility()
{
    for (var i = 0; i < pelbeDex_UI_ListTransfers.length; i++)
    {
        var element = pelbeDex_GetElement(pelbeDex_UI_ListTransfers[i]);

        if (element != null && element.listTransfer && ListTransfer_Find(element.id) == null)
        {
            pelbeDex_ListTransfer_Items.push(eval(element.listTransfer));
        }
    }

    ListTransfer_Initialize();
}
