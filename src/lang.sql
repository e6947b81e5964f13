create table [header] ([langtype] text, [selected] integer);
insert into [header] values ('chs', 1);
insert into [header] values ('cht', 0);
insert into [header] values ('en', 0);
create table [language] ([IDS] text, [chs] text, [cht] text, [en] text);
