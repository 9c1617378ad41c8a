/* Stand-in for 3ds Max's native MCG graph editor (MaxCreationGraphEditor.dll). It has no window: it keeps
   the editor's visible flag and prints one line to stdout for each call, naming the call and its string. */
#include <stdio.h>

typedef struct { int visible; } GraphEditor;

static GraphEditor editor;

/* Writes a UTF-16 string, as Mono hands it over, in UTF-8. */
static void put_utf16(const unsigned short *text)
{
    for (; *text; text++)
    {
        unsigned long c = *text;
        if (c >= 0xD800 && c < 0xDC00 && text[1] >= 0xDC00 && text[1] < 0xE000)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (*++text - 0xDC00);
        }
        if (c < 0x80)
            putchar((int)c);
        else if (c < 0x800)
            printf("%c%c", (int)(0xC0 | c >> 6), (int)(0x80 | (c & 0x3F)));
        else if (c < 0x10000)
            printf("%c%c%c", (int)(0xE0 | c >> 12), (int)(0x80 | (c >> 6 & 0x3F)), (int)(0x80 | (c & 0x3F)));
        else
            printf("%c%c%c%c", (int)(0xF0 | c >> 18), (int)(0x80 | (c >> 12 & 0x3F)),
                   (int)(0x80 | (c >> 6 & 0x3F)), (int)(0x80 | (c & 0x3F)));
    }
}

static void say(const char *call, const unsigned short *text)
{
    printf("MaxCreationGraphEditor: %s", call);
    if (text)
    {
        putchar(' ');
        put_utf16(text);
    }
    putchar('\n');
    fflush(stdout);
}

GraphEditor *GetGraphEditor(void) { say("GetGraphEditor", NULL); return &editor; }
void ShowGraphEditor(GraphEditor *graphEditor) { say("ShowGraphEditor", NULL); graphEditor->visible = 1; }
void HideGraphEditor(GraphEditor *graphEditor) { say("HideGraphEditor", NULL); graphEditor->visible = 0; }
int IsGraphEditorVisible(GraphEditor *graphEditor) { say("IsGraphEditorVisible", NULL); return graphEditor->visible ? 1 : 0; }
void InstallViperPackage(void) { say("InstallViperPackage", NULL); }
void NewViperGraph(void) { say("NewViperGraph", NULL); }
void MakeBlankTabCurrent(void) { say("MakeBlankTabCurrent", NULL); }
void AddNodeToCurrentTab(const unsigned short *opIdentifier) { say("AddNodeToCurrentTab", opIdentifier); }
void OpenViperGraph(void) { say("OpenViperGraph", NULL); }
void LoadViperGraph(const unsigned short *file) { say("LoadViperGraph", file); }
void ReloadOperators(void) { say("ReloadOperators", NULL); }
void UpdateTabs(const unsigned short *operatorName) { say("UpdateTabs", operatorName); }
