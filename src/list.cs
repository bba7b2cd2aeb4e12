internal unsafe static partial class Module1 {
/// <summary>
/// LIST is read as a first-node pointer, then a last-node pointer, then an int count; these helpers
/// return those field addresses.
/// </summary>
private static unsafe LNODE** ListFirst(LIST* list) {
    return (LNODE**)list;
}

private static unsafe LNODE** ListLast(LIST* list) {
    return (LNODE**)((byte*)list + sizeof(void*));
}

private static unsafe int* ListNodeCount(LIST* list) {
    return (int*)((byte*)list + 2 * sizeof(void*));
}

/// <summary>
/// Nodes start with a previous pointer, then a next pointer; EnableTreeAdd relies on its node type
/// sharing this layout.
/// </summary>
private static unsafe LNODE** NodePrevious(LNODE* node) {
    return (LNODE**)node;
}

private static unsafe LNODE** NodeNext(LNODE* node) {
    return (LNODE**)((byte*)node + sizeof(void*));
}

internal static unsafe LIST* ListInit(LIST* list) {
    *list = default(LIST);
    return list;
}

internal static unsafe LNODE* ListGet(LIST* list, int index) {
    if (index < 0 || index >= ListCount(list)) {
        return null;
    }
    // This walks forward from the head, and the index check above keeps it within the list.
    LNODE* node = *ListFirst(list);
    for (; index > 0; index--) {
        node = *NodeNext(node);
    }
    return node;
}

/// <summary>
/// Copies only the header, so both lists share the same nodes.
/// </summary>
internal static unsafe void ListAssign(LIST* list, LIST* source) {
    *list = *source;
}

internal static unsafe int ListInsert(LIST* list, LNODE* node) {
    LNODE* last = *ListLast(list);
    *NodePrevious(node) = last;
    *NodeNext(node) = null;
    // An empty list has a null last pointer, so the new node also becomes the first.
    if (last != null) {
        *NodeNext(last) = node;
    } else {
        *ListFirst(list) = node;
    }
    *ListLast(list) = node;
    *ListNodeCount(list) = *ListNodeCount(list) + 1;
    return 0;
}

internal static unsafe void EnableTreeAdd(lutl_EnableWindowTree* tree, HWND__* hwnd) {
    // Saves the window's current enabled state in a new node and appends it to the tree, which is
    // cast as a LIST.
    lutl_EnableWindowNode* node = (lutl_EnableWindowNode*)OperatorNew((uint)sizeof(lutl_EnableWindowNode));
    *NodeWindow(node) = hwnd;
    *NodeSavedState(node) = IsWindowEnabled(hwnd);
    ListInsert((LIST*)tree, (LNODE*)node);
}
}
